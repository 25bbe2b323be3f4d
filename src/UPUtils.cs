/*
 * Shared helpers: Base64 round-trip of ASCII strings, logging, evaluation of one custom
 * expression, integer-to-enum conversion and aspect-ratio lookup. EvaluateExpression compares
 * ExpValue either with a supplied platform in Setup mode or with live values from UniPlatform, and
 * stores the outcome on the expression. GetAspectRatio rounds width over height to two decimals
 * and matches the result against a fixed table of twelve ratios.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class UPUtils {
	public static string EncodeTo64(string toEncode) {
		if(!string.IsNullOrEmpty(toEncode)) {
			// ASCII encoding replaces characters outside ASCII with '?', so such strings do not
			// survive the round trip.
			byte[] toEncodeAsBytes	= System.Text.ASCIIEncoding.ASCII.GetBytes(toEncode);
			return System.Convert.ToBase64String(toEncodeAsBytes);
		} else {
			return string.Empty;
		}

	}

	public static string DecodeFrom64(string encodedData) {
		if(!string.IsNullOrEmpty(encodedData)) {
			// Input that is not valid Base64 makes FromBase64String throw FormatException, which
			// is not caught here.
			byte[] encodedDataAsBytes	= System.Convert.FromBase64String(encodedData);
			return System.Text.ASCIIEncoding.ASCII.GetString(encodedDataAsBytes);
		} else {
			return string.Empty;
		}



	}
	public static void Log(string message) {

	}

	public static void LogDebug(string message) {

	}

	public static void LogWarning(string message){
		Debug.LogWarning("UP: "+message);
	}

	/// <summary>
	/// Setup mode tests only the Platform property against the given Platform and counts every
	/// other property as true. Live mode reads UniPlatform and leaves any unlisted property false.
	/// Any operator other than Equal inverts the comparison.
	/// </summary>
	public static bool EvaluateExpression(ref UPExpressionBase exp, bool Setup = false, eUniPlatform Platform = eUniPlatform.Unknown) {
		bool expVal = false;

		if(Setup) {
			switch(exp.ExpProperty) {
				case eUPProperty.Platform:
					if(exp.ExpOperatorFirst == eUPOperatorFirst.Equal)
						expVal = (exp.ExpValue == (int)Platform) ? true : false;
					else
						expVal = (exp.ExpValue == (int)Platform) ? false : true;
					break;
				default:
					expVal = true;
					break;
			}
		} else {
			switch(exp.ExpProperty) {
				case eUPProperty.Platform:
					if(exp.ExpOperatorFirst == eUPOperatorFirst.Equal)
						expVal = (exp.ExpValue == (int)UniPlatform.platform) ? true : false;
					else
						expVal = (exp.ExpValue == (int)UniPlatform.platform) ? false : true;
					break;
				
				case eUPProperty.iOSDevice:
					if(exp.ExpOperatorFirst == eUPOperatorFirst.Equal)
						expVal = (exp.ExpValue == (int)UniPlatform.iOSDevice) ? true : false;
					else
						expVal = (exp.ExpValue == (int)UniPlatform.iOSDevice) ? false : true;
					break;

				case eUPProperty.iOSVersion:
					if(exp.ExpOperatorFirst == eUPOperatorFirst.Equal)
						expVal = (exp.ExpValue == (int)UniPlatform.iOSVersion) ? true : false;
					else
						expVal = (exp.ExpValue == (int)UniPlatform.iOSVersion) ? false : true;
					break;

				case eUPProperty.iOSOrientation:
					if(exp.ExpOperatorFirst == eUPOperatorFirst.Equal)
						expVal = (exp.ExpValue == (int)UniPlatform.Orientation) ? true : false;
					else
						expVal = (exp.ExpValue == (int)UniPlatform.Orientation) ? false : true;
					break;

				case eUPProperty.AspectRatio:
					if(exp.ExpOperatorFirst == eUPOperatorFirst.Equal)
						expVal = (exp.ExpValue == (int)UniPlatform.AspectRatio) ? true : false;
					else
						expVal = (exp.ExpValue == (int)UniPlatform.AspectRatio) ? false : true;
					break;
				default:
					break;
			} 
		}

		// The result is written onto the shared expression object, and UPCustomExpression later
		// reads it from there to combine the results.
		exp.ExpResult = expVal;

		return expVal;
	}

	public static T NumToEnum<T>(int number) {
		// Enum.ToObject does not check for a named member, e.g. 99 gives an unnamed enum value
		// instead of an error.
		return (T)System.Enum.ToObject(typeof(T), number);
	}
		
	public static UniAspectRatio GetAspectRatio(double screenWidth, double screenHeight){
		// Example: 1920x1080 gives 1.78, which matches 16:9. 1080x1920 gives 0.56, which matches
		// 9:16. A height of 0 gives infinity or NaN, which matches no entry.
		double result = Math.Round(screenWidth / screenHeight, 2);
		List<UniAspectRatio> ratioList = GetAspectRatioList();
		foreach(UniAspectRatio aspect in ratioList) {
			// Exact equality works because both sides go through the same two-decimal rounding, so
			// 1366x768 (1.78) also counts as 16:9.
			if(aspect.RatioNum == result) {
				return aspect;
			}
		}
		// When nothing matches, this returns a 0x0 entry tagged aspect_Unknown instead of null.
		return new UniAspectRatio(0, 0, eAspectRatio.aspect_Unknown);
	}

	public static List<UniAspectRatio> GetAspectRatioList() {
		// A new list is built on every call, so callers can modify it. No two entries share a
		// rounded ratio, so their order does not change the result.
		return new List<UniAspectRatio>() {
			new UniAspectRatio(3, 2, eAspectRatio.aspect_3x2),
			new UniAspectRatio(2, 3, eAspectRatio.aspect_2x3),
			new UniAspectRatio(4, 3, eAspectRatio.aspect_4x3),
			new UniAspectRatio(3, 4, eAspectRatio.aspect_3x4),
			new UniAspectRatio(5, 4, eAspectRatio.aspect_5x4),
			new UniAspectRatio(4, 5, eAspectRatio.aspect_4x5),
			new UniAspectRatio(5, 3, eAspectRatio.aspect_5x3),
			new UniAspectRatio(3, 5, eAspectRatio.aspect_3x5),
			new UniAspectRatio(16, 9, eAspectRatio.aspect_16x9),
			new UniAspectRatio(9, 16, eAspectRatio.aspect_9x16),
			new UniAspectRatio(16, 10, eAspectRatio.aspect_16x10),
			new UniAspectRatio(10, 16, eAspectRatio.aspect_10x16)
		};
	}

}
