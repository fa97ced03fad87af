/*
 * Declares an empty class that has no members and no behavior.
 */
using UnityEngine;
public class IosSupport
{
}
