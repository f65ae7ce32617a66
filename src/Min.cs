/*
 * Attribute carrying a float minimum for the field it annotates.
 */
using UnityEngine;

public class Min : PropertyAttribute {
    public float minimum;

    public Min(float min) {
        minimum = min;
    }
}
