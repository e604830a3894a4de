/*
 * Test behaviour for two player skills, chosen with the 1 and 2 keys and cast with the fly trigger
 * or the 0 key. HADOU moves one projectile body along the player's facing for m_skillEnableTime
 * seconds. STONE aims at the nearest target in a narrow forward cone, then places pooled stones
 * one by one along that line, each raised and lowered by its own WaveCoroutine. m_denpanCoDict is
 * the pool shared by both stone coroutines: a null value marks a free stone and a coroutine marks
 * a busy one. Each skill's coroutine field stays non-null while it runs, which blocks a second
 * cast of that skill.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KagikoSkillTest : MonoBehaviour
{
    public Transform m_player;

    public List<Transform> m_targetList;

    private enum SkillType
    {
        HADOU,
        STONE
    }

    /// <summary>
    /// Seconds each cast lasts; for STONE it bounds the time spent placing stones, not the stones'
    /// own lifetime.
    /// </summary>
    public float m_skillEnableTime = 0.5f;

    /// <summary>
    /// Projectile speed in units per second, scaled by Time.deltaTime each frame.
    /// </summary>
    public float m_tobidoguVel = 20f;
    public Transform m_tobidoguBody;

    /// <summary>
    /// Sets the gap between consecutive stones to 0.016 times this value, so 50 gives 0.8 units,
    /// whatever the actual spawn interval is.
    /// </summary>
    public float m_denpanVel = 50f;
    /// <summary>
    /// Wait between stone placements; with a 0.5 s cast and a 0.03 s interval, roughly 17
    /// placements are attempted, and fewer stones appear if the pool has none free.
    /// </summary>
    public float m_denpanInterval = 0.03f;
    /// <summary>
    /// Added to or subtracted from a stone's height once per frame, so the peak height depends on
    /// the frame rate.
    /// </summary>
    public float m_denpanScaleVel = 0.06f;
    /// <summary>
    /// Total seconds a stone lives: the first half grows it and the second half shrinks it.
    /// </summary>
    public float m_stoneLifeTime = 0.4f;

    /// <summary>
    /// When true each successive stone is wider; when false every stone gets the same width.
    /// </summary>
    public bool m_isOgi = true;
    /// <summary>
    /// Each entry must be distinct, because Start adds them as dictionary keys and Dictionary.Add
    /// throws on a duplicate.
    /// </summary>
    public List<Transform> m_stones = new List<Transform>();

    private Dictionary<Transform, Coroutine> m_denpanCoDict = new Dictionary<Transform, Coroutine>();

    private SkillType m_skillType = SkillType.STONE;
    private Coroutine m_tobidoguCoroutine;
    private Coroutine m_denpanCoroutine;

    /// <summary>
    /// Hides the projectile and every stone and registers each stone as free; the pool is filled
    /// only here.
    /// </summary>
    void Start()
    {
        m_tobidoguBody.gameObject.SetActive(false);
        foreach (var stone in m_stones)
        {
            stone.gameObject.SetActive(false);
            m_denpanCoDict.Add(stone, null);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            m_skillType = SkillType.HADOU;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            m_skillType = SkillType.STONE;
        }

        // The cast is ignored while the chosen skill's coroutine is still running.
        if (UJKIO.IsTrigger(BooleanInputType.Fly) || Input.GetKeyDown(KeyCode.Alpha0))
        {
            switch (m_skillType)
            {
                case SkillType.HADOU:
                    if (m_tobidoguBody != null && m_tobidoguCoroutine == null)
                    {
                        m_tobidoguCoroutine = StartCoroutine(TobidoguCoroutine());
                    }

                    break;
                case SkillType.STONE:
                    if (m_denpanCoroutine == null)
                    {
                        m_denpanCoroutine = StartCoroutine(DenpanCoroutine());
                    }

                    break;
            }
        }
    }


    /// <summary>
    /// Start point and direction are captured once, so the projectile keeps flying straight even if
    /// the player turns or moves.
    /// </summary>
    private IEnumerator TobidoguCoroutine()
    {
        m_tobidoguBody.gameObject.SetActive(true);

        Vector3 pos = m_player.position;
        pos.y += 0.5f;
        Vector3 dir = m_player.forward;
        m_tobidoguBody.localRotation = m_player.localRotation;

        float startTime = Time.time;
        while (Time.time - startTime < m_skillEnableTime)
        {
            pos += dir * Time.deltaTime * m_tobidoguVel;
            m_tobidoguBody.position = pos;
            yield return null;
        }

        m_tobidoguBody.gameObject.SetActive(false);
        m_tobidoguCoroutine = null;
    }

    private IEnumerator DenpanCoroutine()
    {
        Vector3 pos = m_player.position;

        Transform minTarget = null;
        // Starting at 100 limits targets to those closer than 10 units, since squared distances
        // are compared.
        float minSqrMagnitude = 100f;
        float minAngle = 0;
        if (m_targetList != null)
        {
            foreach (var target in m_targetList)
            {
                var dif = (target.position - m_player.position);
                var cross = Vector3.Cross(m_player.forward, dif);
                // Signed angle: the cross product's y is positive when the target lies to the
                // player's right, so right gives positive degrees and left negative.
                var angle = Vector3.Angle(m_player.forward, dif) * (cross.y < 0 ? -1 : 1);
                // Targets outside a 30 degree cone centred on the player's facing are skipped.
                if (angle < -15 || 15 < angle)
                {
                    continue;
                }

                var sqrMag = (target.position - m_player.position).sqrMagnitude;
                if (sqrMag < minSqrMagnitude)
                {
                    minSqrMagnitude = sqrMag;
                    minTarget = target;
                    minAngle = angle;
                }
            }
        }

        Vector3 dir;
        if (minTarget == null)
        {
            dir = m_player.forward;
        }
        else
        {
            // Computed from the unraised player position, so a target above or below the player
            // tilts the line.
            dir = (minTarget.position - pos).normalized;
        }

        pos.y += 0.5f;
        // Starts the line half a unit up and a quarter unit ahead along the aim direction.
        pos += dir * 0.25f;

        Quaternion rotation = m_player.localRotation;
        if (minTarget != null)
        {
            // Turns the stones by the same signed angle about the vertical axis so they face the
            // chosen target.
            rotation *= Quaternion.AngleAxis(minAngle, Vector3.up);
        }
        foreach (var kv in m_denpanCoDict)
        {
            kv.Key.localRotation = rotation;
        }

        float startTime = Time.time;

        int count = 0;
        while (Time.time - startTime < m_skillEnableTime)
        {
            // Takes a free stone; when all are busy the default pair's Key is null, so this step
            // places nothing and pos does not advance.
            var stone = m_denpanCoDict.FirstOrDefault(x => x.Value == null).Key;
            if (stone != null)
            {
                if (m_isOgi)
                {
                    // Width grows by half a unit per placed stone, giving 0.5, 1.0, 1.5 and so on;
                    // height starts at 0 for WaveCoroutine to raise.
                    stone.localScale = new Vector3(0.5f + count * 0.5f, 0, 0.5f);
                }
                else
                {
                    stone.localScale = new Vector3(2, 0, 0.5f);
                }
                stone.localPosition = new Vector3(0, stone.localScale.y / 2, 0);

                pos += dir * 0.016f * m_denpanVel;
                stone.position = pos;
                // Storing the coroutine marks the stone busy until WaveCoroutine or the cleanup
                // below clears it.
                m_denpanCoDict[stone] = StartCoroutine(WaveCoroutine(stone));
                count++;
            }

            yield return new WaitForSeconds(m_denpanInterval);
        }

        // Iterates a copy of the keys so values can be reassigned inside the loop; stops any wave
        // still running and hides every stone, which ends the cast even mid-growth.
        foreach (var stone in m_denpanCoDict.Keys.ToList())
        {
            if (m_denpanCoDict[stone] != null)
            {
                StopCoroutine(m_denpanCoDict[stone]);
                m_denpanCoDict[stone] = null;
            }
            stone.gameObject.SetActive(false);
        }

        m_denpanCoroutine = null;
    }

    private IEnumerator WaveCoroutine(Transform trans)
    {
        trans.gameObject.SetActive(true);
        float startTime = Time.time;
        float scaleVel = m_denpanScaleVel;
        // First half of the lifetime: height rises by scaleVel each frame while local y follows
        // half the height. For example, a 0.4 s life at 60 fps gives about 12 frames of 0.06, a
        // height near 0.72.
        while (Time.time - startTime < m_stoneLifeTime / 2)
        {
            Vector3 scale = trans.localScale;
            scale.y += scaleVel;
            trans.localScale = scale;
            Vector3 pos = trans.localPosition;
            pos.y = trans.localScale.y / 2;
            trans.localPosition = pos;
            yield return null;
        }

        while (Time.time - startTime < m_stoneLifeTime)
        {
            Vector3 scale = trans.localScale;
            // Shrinks at the same per-frame rate, clamped so the height never goes below zero.
            scale.y = Mathf.Max(0, scale.y - scaleVel);
            trans.localScale = scale;
            Vector3 pos = trans.localPosition;
            pos.y = trans.localScale.y / 2;
            trans.localPosition = pos;
            yield return null;
        }

        trans.gameObject.SetActive(false);
        // Frees the stone for DenpanCoroutine to reuse.
        m_denpanCoDict[trans] = null;
    }
}
