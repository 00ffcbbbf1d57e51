// Stand-in for the Prime31 CharacterController2D plug-in, not rebuilt: moves its transform by the
// delta asked, stopping at the sides, tops and bottoms of the colliders on its platform layers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    // How deep the body may already sit in a platform and still be pushed back out of it.
    const float Skin = 0.1f;

    // A bit for each platform layer.
    public int platformMask;
    public Vector3 velocity;
    public bool isGrounded;

    // Up or down first, then sideways; grounded when a move down stopped on a collider below.
    public void move(Vector3 deltaMovement)
    {
        Vector3 start = transform.position;
        BoxCollider2D body = GetComponent<BoxCollider2D>();
        isGrounded = false;
        if (body != null)
        {
            List<Collider2D> platforms = Physics2D.Colliders().Where(c => c.gameObject != gameObject && (platformMask & (1 << c.gameObject.layer)) != 0).ToList();
            Vector2 center, extents;
            body.Box(out center, out extents);
            float dy = Clip(platforms, center.y, extents.y, center.x, extents.x, deltaMovement.y, true);
            isGrounded = deltaMovement.y < 0 && dy > deltaMovement.y;
            deltaMovement.y = dy;
            deltaMovement.x = Clip(platforms, center.x, extents.x, center.y + dy, extents.y, deltaMovement.x, false);
        }
        transform.position = start + deltaMovement;
        velocity = Time.deltaTime > 0 ? deltaMovement / Time.deltaTime : Vector3.zero;
    }

    // Shortens a move along one axis to stop at the first platform in the way.
    static float Clip(List<Collider2D> platforms, float at, float half, float across, float halfAcross, float delta, bool vertical)
    {
        foreach (Collider2D platform in platforms)
        {
            Vector2 center, extents;
            platform.Box(out center, out extents);
            float pAt = vertical ? center.y : center.x;
            float pHalf = vertical ? extents.y : extents.x;
            float pAcross = vertical ? center.x : center.y;
            float pHalfAcross = vertical ? extents.x : extents.y;
            if (Math.Abs(across - pAcross) >= halfAcross + pHalfAcross - Physics2D.Contact)
            {
                continue;
            }
            if (delta < 0 && at - half >= pAt + pHalf - Skin)
            {
                delta = Math.Max(delta, pAt + pHalf - (at - half));
            }
            else if (delta > 0 && at + half <= pAt - pHalf + Skin)
            {
                delta = Math.Min(delta, pAt - pHalf - (at + half));
            }
        }
        return delta;
    }
}
