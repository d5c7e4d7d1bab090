using UnityEngine;

public class CallMethod : MonoBehaviour {
	
	public CallMethod() {
		
	}
	
	// VARIABLES
	public Static.functionParam1 callback {
		get;
		set;
	}
	
	public object param {
		get;
		set;
	}
	
	// METHODS
	public void Call() {
		// Hands the stored param to callback; a null callback throws NullReferenceException here.
		callback (param);
	}
	
}
