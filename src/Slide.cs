/*
 * Empty marker component; SlideShowScript finds its slides by this type.
 */
using UnityEngine;


public class Slide : MonoBehaviour
{
}
