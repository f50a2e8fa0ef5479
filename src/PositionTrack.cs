/*
 * Sizes and places the track sprites between four anchor transforms. The side edges and the track
 * start at the top-left and top-right anchors, and their drawn sizes are set so they span the
 * anchors' height and width. The bottom pieces sit at the lower anchor and the shadow anchor.
 * Start is public, so the layout can be rerun.
 */
using UnityEngine;

public class PositionTrack : MonoBehaviour
{
    public Transform y_top_anchor;
    public Transform y_bot_anchor;

    public Transform x_left_anchor;
    public Transform x_right_anchor;

    public Transform shadow_anchor;

    public SpriteRenderer left_edge;
    public SpriteRenderer right_edge;
    public SpriteRenderer track;

    public SpriteRenderer left_edge_bottom;
    public SpriteRenderer right_edge_bottom;
    public SpriteRenderer track_bottom;


    // Start is called before the first frame update
    public void Start()
    {
        float top = y_top_anchor.position.y;
        float bot = y_bot_anchor.position.y;

        float left = x_left_anchor.position.x;
        float right = x_right_anchor.position.x;

        left_edge.transform.position = new Vector3(left, top, 0);
        right_edge.transform.position = new Vector3(right, top, 0);
        track.transform.position = new Vector3(left, top, 0);

        // SpriteRenderer.size is in local units, so the world distance is divided by the scale.
        // Top 4, bottom 1 and scale 0.5 give a height of 6.
        float height = (top - bot) / left_edge.transform.localScale.y; // scaled height
        left_edge.size = new Vector2(left_edge.size.x, height);
        right_edge.size = new Vector2(right_edge.size.x, height);

        float width = (right - left) / track.transform.localScale.x; // scaled width
        track.size = new Vector2(width, height);
        // The bottom track uses the same width but half the height.
        track_bottom.size = new Vector2(width, height / 2);

        left_edge_bottom.transform.position = new Vector3(left_edge.transform.position.x,
            bot, 0);
        right_edge_bottom.transform.position = new Vector3(right_edge.transform.position.x,
            bot, 0);
        track_bottom.transform.position = new Vector3(0,
            shadow_anchor.position.y, 0);
    }
}
