// Stands in for ex2D's exGUIBorder: a nine-slice border asset (nothing of it is read here).
using UnityEngine;

public class exGUIBorder : ScriptableObject
{
}
