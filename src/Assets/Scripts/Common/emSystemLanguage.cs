/*
 * Maps the device language to an index: Korean is 1, everything else 0.
 */
using UnityEngine;

public class emSystemLanguage {
	public static int Language() {
		switch( Application.systemLanguage ) {
		case SystemLanguage.Korean:
			return 1;
		}		
		
		return 0;
	}
}
