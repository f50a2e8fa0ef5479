/*
 * Lays out the play area from the main camera at startup. It places this panel and the two edge
 * markers along the top of the view and the floor at the bottom centre. It then stretches the
 * background and floor sprites horizontally to the full view width.
 */
using UnityEngine;

public class PositionPanel : MonoBehaviour
{
    public Transform left_edge;
    public Transform right_edge;

    public Transform back;
    public Transform floor;
    public PositionTrack pt;

    private void Awake()
    {
        Vector2 center = Camera.main.ViewportToWorldPoint(new Vector3(.5f, 1, 10));
        transform.position = center;

        Vector2 l = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 10));
        Vector2 r = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 10));


        left_edge.position = l;
        right_edge.position = r;

        Vector2 bottom = Camera.main.ViewportToWorldPoint(new Vector3(.5f, 0, 10));
        floor.position = bottom;


        SpriteRenderer sr = back.GetComponent<SpriteRenderer>();

        back.localScale = new Vector3(1, 1, 1);

        float width = sr.sprite.bounds.size.x;
        float world_height = Camera.main.orthographicSize * 2f;
        // Orthographic view height is twice orthographicSize. Width follows from the screen
        // aspect. Size 5 on 1920×1080 gives 10 × 17.78 world units.
        float world_width = world_height / Screen.height * Screen.width;
        Vector3 ls = back.localScale;
        // Scale needed for the sprite to span the view. A sprite 2 units wide gets a scale of
        // 8.89.
        ls.x = world_width / width;
        back.localScale = ls;
        // Divided by this object's x scale to offset that scale, unlike the floor, which is not
        // divided.
        back.localScale = new Vector3(ls.x / transform.localScale.x, back.localScale.y, 1);


        sr = floor.GetComponent<SpriteRenderer>();
        width = sr.sprite.bounds.size.x;
        ls = floor.localScale;
        ls.x = world_width / width;
        floor.localScale = ls;
        floor.localScale = new Vector3(ls.x, floor.localScale.y, 1);

    }

    
    // Update is called once per frame
    void Update()
    {
        
    }
}
