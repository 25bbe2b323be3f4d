/*
 * Holds one condition of a custom platform rule: ExpProperty compared with ExpValue by
 * ExpOperatorFirst. ExpOperatorLast links it to the next condition, and ExpResult keeps the latest
 * evaluation.
 */
using System;

[System.Serializable]
public class UPExpressionBase {
	public eUPProperty ExpProperty;
	public eUPOperatorFirst ExpOperatorFirst;
	public int ExpValue;
	public eUPOperatorLast ExpOperatorLast;
	public bool ExpResult;

	public UPExpressionBase() {
		this.ExpProperty = eUPProperty.Platform;
		this.ExpOperatorFirst = eUPOperatorFirst.Equal;
		this.ExpValue = 0;
		this.ExpResult = false;
		this.ExpOperatorLast = eUPOperatorLast.OR;
	}
}
