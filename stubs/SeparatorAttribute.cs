// Stand-in for the inspector separator attribute asset: it draws nothing here.
using UnityEngine;

public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;
    public SeparatorAttribute(string title) { this.title = title; }
}
