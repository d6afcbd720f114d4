/*
 * Serializable world type that adds no fields or methods to ConstructeurMondes.
 */
using UnityEngine;

[System.Serializable]
public class CustinesToysFactor : ConstructeurMondes
{
}
