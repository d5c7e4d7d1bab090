/*
 * Component holding one integer and one string for UI code to read.
 */
using UnityEngine;

public class UIData : MonoBehaviour 
{
	public int		_num_data;
	public string	_str_data;
}
