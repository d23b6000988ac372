/*
 * Empty class with no members or behavior.
 */
using UnityEngine;
public class Combination {
}
