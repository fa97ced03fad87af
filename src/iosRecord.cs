/*
 * Declares a MonoBehaviour component with no fields, methods or Unity callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class iosRecord : MonoBehaviour
{
}
