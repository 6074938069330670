/*
 * Sets a sprite's z from the position of its base so that depth follows screen position. Start
 * measures half the sprite's height and width, places the sprite once, and starts a half-second
 * coroutine. Until that coroutine ends, Bypass forces isUpdating on. After that, LateUpdate keeps
 * recomputing while isUpdating stays true, which startZOrder sets and SetZOrder clears after
 * placing once. AlwaysFront pins z at -50 instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZOrder : MonoBehaviour
{

    /// <summary>
    /// Raises the base line from the sprite's bottom edge, in world units; it is drawn as the
    /// magenta gizmo.
    /// </summary>
    [Range(-10, 10)]
    public float m_floorHeight = 0.0f;
    /// <summary>
    /// Shifts a reference line right from the sprite's left edge; it is used only when flip is
    /// false and is drawn as the yellow gizmo.
    /// </summary>
    [Range(-10, 10)]
    public float m_floorWidth = 0.0f;

    private float m_spriteLowerBound;
    private float m_spriteHalfWidth;
    private Vector3 floorWidthPos;
    private Vector3 floorHeightPos;
    SpriteRenderer spr;
    public bool flip;
    public bool AlwaysFront;
    public bool Bypass = true;
    public bool isUpdating;

    // Use this for initialization
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
        // Half sizes are read from the renderer bounds only at start, so later scaling or sprite
        // changes are not picked up.
        m_spriteLowerBound = spr.bounds.size.y * 0.5f;
        m_spriteHalfWidth = spr.bounds.size.x * 0.5f;
        SetZOrder();
        StartCoroutine("offbypass");

    }
    public void SetZBasedOnY()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }
    IEnumerator offbypass()
    {
        yield return new WaitForSeconds(0.5f);
        Bypass = false;
    }
    // Update is called once per frame
    void LateUpdate()
    {
        // While Bypass is on, recomputing is forced every frame, even after a call to SetZOrder.
        if (Bypass)
        {
            isUpdating = true;
        }
        if (isUpdating && !AlwaysFront)
        {

            if (!flip)
            {
                // For example, at (1, 2) with half sizes of 0.5 and zero offsets, z = 2 - 0.5 + 1
                // - 0.5 = 2.
                transform.position = new Vector3(transform.position.x, transform.position.y,
       transform.position.y - m_spriteLowerBound + m_floorHeight + transform.position.x - m_spriteHalfWidth + m_floorWidth);
            } else
            {
                // Flipped sprites ignore x and m_floorWidth, so depth depends on height alone.
                transform.position = new Vector3(transform.position.x, transform.position.y,
            transform.position.y - m_spriteLowerBound + m_floorHeight ); 
            }
        }
        else if (isUpdating && AlwaysFront) {

            transform.position = new Vector3(transform.position.x, transform.position.y,-50);
        }

    }
    public void startZOrder() {
        isUpdating = true;
    }
    public void SetZOrder() {
        isUpdating = false;
        if (!flip)
        {

            transform.position = new Vector3(transform.position.x, transform.position.y,
    transform.position.y - m_spriteLowerBound + m_floorHeight + transform.position.x - m_spriteHalfWidth + m_floorWidth);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y,
              transform.position.y - m_spriteLowerBound + m_floorHeight);
        }
    }
    /// <summary>
    /// Draws the base line as a horizontal magenta segment and the width reference as a vertical
    /// yellow segment, both as long as the sprite's measured size.
    /// </summary>
    private void OnDrawGizmos()
    {
        floorHeightPos = new Vector3(transform.position.x, transform.position.y - m_spriteLowerBound + m_floorHeight, transform.position.z);
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(floorHeightPos + Vector3.left * m_spriteHalfWidth, floorHeightPos + Vector3.right * m_spriteHalfWidth);

        floorWidthPos = new Vector3(transform.position.x - m_spriteHalfWidth + m_floorWidth, transform.position.y, transform.position.z);
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(floorWidthPos + Vector3.up * m_spriteLowerBound, floorWidthPos + Vector3.down * m_spriteLowerBound);
    }
}
