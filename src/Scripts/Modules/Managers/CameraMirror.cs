/*
 * Adds no behaviour of its own, since the class body is empty.
 */
using UnityEngine;

public class CameraMirror : MonoBehaviour
{
}
