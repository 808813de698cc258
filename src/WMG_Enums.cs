/*
 * Label display modes that combine labels, values and percents in different ways.
 */
using UnityEngine;
public static class WMG_Enums{
	public enum labelTypes {None,Labels_Only,Labels_Percents,Labels_Values,Labels_Values_Percents,Values_Only, Percents_Only, Values_Percents}
}
