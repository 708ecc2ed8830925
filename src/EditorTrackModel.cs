using UnityEngine;

/// <summary>
/// One point of a solid's track: its place in the track and its position.
/// </summary>
public class EditorTrackModel : MonoBehaviour
{
    public int TrackIndex;
    public Vector2 TrackPos;
}
