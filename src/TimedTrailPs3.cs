using UnityEngine;

/// <summary>
/// Marks the pen's trail object on PS3 builds, where the ink trail is drawn by MagicParticles
/// beside it; InkTrail only looks it up.
/// </summary>
public class TimedTrailPs3 : MonoBehaviour
{
}
