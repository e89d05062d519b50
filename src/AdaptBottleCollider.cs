/*
 * Fits the bottle's box and circle colliders to its sprite at start, lifts the bottle slightly,
 * then records that pose in ThrowBottle as the point each throw resets to.
 */
using UnityEngine;

public class AdaptBottleCollider : MonoBehaviour
{
    [SerializeField] private Transform floor;

    void Start()
    {
        AdaptCollider();
    }

    void AdaptCollider()
    {
        BoxCollider2D bottleBoxCollider = GetComponent<BoxCollider2D>();
        CircleCollider2D bottleCircleCollider = GetComponent<CircleCollider2D>();
        Vector2 bottleSize = gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size;
        bottleBoxCollider.size = bottleSize;
        // For a 1 by 3 sprite, the circle sits at y 1.5 with radius 0.33, and the box becomes 1 by
        // 2 with offset y -0.53.
        bottleCircleCollider.offset = new Vector2(0, bottleSize.y / 2);
        bottleCircleCollider.radius = bottleBoxCollider.size.x / 3;
        bottleBoxCollider.size = new Vector2(bottleBoxCollider.size.x, bottleBoxCollider.size.y / 1.5f);
        bottleBoxCollider.offset = new Vector2(0, -bottleBoxCollider.size.y / 3.75f);
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + .2f, gameObject.transform.position.z);
        GetComponent<ThrowBottle>().SetInitialPosition();

    }
}
