/*
 * AddOne and ReduceOne parse the string as an int and step it by one; Combine maps "10" to "9" and
 * "12" to "11".
 */
using UnityEngine;

public static class String_Expand {
	public static string AddOne(this string str){
		return (int.Parse (str)+1).ToString();
	}
	public static string ReduceOne(this string str){
		return (int.Parse (str)-1).ToString();
	}
	public static string Combine(this string str){
		if (str == "10") {
			return "9";
		}
		if (str == "12") {
			return "11";
		}
		return str;
	}
}
