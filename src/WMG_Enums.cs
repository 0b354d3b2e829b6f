/*
 * Label display modes for graphs: none, labels, values, percents or combinations of these.
 */
using UnityEngine;

public static class WMG_Enums
{
    public enum labelTypes { None, Labels_Only, Labels_Percents, Labels_Values, Labels_Values_Percents, Values_Only, Percents_Only, Values_Percents };
}
