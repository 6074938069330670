/*
 * Sets an isometric sprite's z from its x and y, giving a smaller z to sprites lower down and,
 * unless flip is set, further left. SetZOrder applies the depth once and stops per-frame updates;
 * startZOrder turns them on so LateUpdate recomputes depth each frame while the sprite moves.
 * Bypass forces updates on, and AlwaysFront pins z at -100 while updating.
 */
using UnityEngine;

public class ISO_ZOrder : MonoBehaviour
{
    [Range(-10f, 10f)]
    public float m_floorHeight;
    [Range(-10f, 10f)]
    public float m_floorWidth;
    float m_spriteLowerBound;
    float m_spriteHalfWidth;
    Vector3 floorWidthPos;
    Vector3 floorHeightPos;
    SpriteRenderer spr;
    public bool flip;
    public bool AlwaysFront;
    public bool Bypass;
    bool isUpdating;
    // Start is called before the first frame update
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
        // Half the rendered height and width, in world units, move the depth reference to the
        // sprite's bottom and left edges.
        m_spriteLowerBound = spr.bounds.size.y * 0.5f;
        m_spriteHalfWidth = spr.bounds.size.x * 0.5f;
        SetZOrder();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Bypass)
        {
            isUpdating = true;
        }

        if (isUpdating && !AlwaysFront)
        {
            if (!flip)
            {
                // At x 2, y 1 with half-height 0.5, half-width 0.5 and both floor values 0, z is 1
                // - 0.5 + 2 - 0.5 = 2.
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y - m_spriteLowerBound + m_floorHeight + transform.position.x - m_spriteHalfWidth + m_floorWidth);
            }
            else
            {
                // With flip the x term is dropped, so only the bottom edge's height sets depth.
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y - m_spriteLowerBound + m_floorHeight);

            }
        }
        else if (isUpdating && AlwaysFront)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -100);
        }
    }


    public void startZOrder()
    {
        isUpdating = true;
    }

    public void SetZOrder()
    {
        // Clearing isUpdating leaves this depth fixed until startZOrder or Bypass, even if the
        // sprite moves.
        isUpdating = false;
        if (!flip)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y - m_spriteLowerBound + m_floorHeight + transform.position.x - m_spriteHalfWidth + m_floorWidth);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y - m_spriteLowerBound + m_floorHeight);
        }



    }
    /// <summary>
    /// Magenta marks the floor height line and yellow the floor width line used in the formula;
    /// both use sizes cached in Start, so they have zero length before play.
    /// </summary>
    void OnDrawGizmos()
    {
        floorHeightPos = new Vector3(transform.position.x, transform.position.y - m_spriteLowerBound + m_floorHeight, transform.position.z);
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(floorHeightPos + Vector3.left * m_spriteHalfWidth, floorHeightPos + Vector3.right * m_spriteHalfWidth);
        floorWidthPos = new Vector3(transform.position.x - m_spriteHalfWidth + m_floorWidth, transform.position.y, transform.position.z);
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(floorWidthPos + Vector3.up * m_spriteLowerBound, floorWidthPos + Vector3.down * m_spriteLowerBound);
    }

}
