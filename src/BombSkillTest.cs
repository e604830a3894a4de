/*
 * Drops a set of bombs ahead of a target. Pressing 1 moves every bomb in m_bombs above a point in
 * front of the target, with random x and z jitter, and a coroutine then turns gravity back on.
 * Start caches the Rigidbodies and turns gravity off, and the coroutine handle blocks a new drop
 * until gravity is back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombSkillTest : MonoBehaviour
{
	/// <summary> 1位地点からの高さ </summary>
	public float m_height = 3f;
	/// <summary> 1位地点からのランダム範囲Min </summary>
	public float m_randomMin = -1f;
	/// <summary> 1位地点からのランダム範囲Max </summary>
	public float m_randomMax = 1f;
	/// <summary> 爆弾格納リスト </summary>
	public List<Transform> m_bombs = new List<Transform>();
	/// <summary> 1位の矢印前方向の遠さ </summary>
	public float m_forwardRate = 5f;
	/// <summary> 1位の矢印Transform </summary>
	public Transform m_target;
	/// <summary>
	/// Filled once in Start, so gravity switching reaches only the bombs that were in m_bombs at
	/// that time.
	/// </summary>
	private List<Rigidbody> m_bombRigidbodys = new List<Rigidbody>();
	Coroutine m_useGravityCoroutine;
	void Start()
	{
		foreach(var bomb in m_bombs)
		{
			var rigidbody = bomb.GetComponent<Rigidbody>();
			m_bombRigidbodys.Add(rigidbody);
		}
		UseGravity(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1)){
			if (m_useGravityCoroutine == null)
			{
				// Forward is flattened and renormalized so the target's pitch doesn't change the
				// distance. For example, a target at the origin facing (0, 0.6, 0.8) gives (0, 0,
				// 1); times 5 that is (0, 0, 5), and y then becomes 3.
				var forward = m_target.forward;
				forward.y = 0;
				forward = forward.normalized;
				var basePos = m_target.position + forward * m_forwardRate;
				basePos.y = m_height;
				foreach(var bomb in m_bombs)
				{
					var pos = basePos;
					pos.x += Random.Range(m_randomMin, m_randomMax);
					pos.z += Random.Range(m_randomMin, m_randomMax);
					bomb.transform.position = pos;
					// Each drop starts from rest, whatever speed the last drop left.
					bomb.GetComponent<Rigidbody>().velocity = Vector3.zero;
				}
				UseGravity(false);
				m_useGravityCoroutine = StartCoroutine(UseGravityCoroutine(0));
			}
		}
	}

	void UseGravity(bool isUse)
	{
		foreach(var bombRigidbody in m_bombRigidbodys)
		{
			bombRigidbody.useGravity = isUse;
		}
	}

	IEnumerator UseGravityCoroutine(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		UseGravity(true);
		m_useGravityCoroutine = null;
	}
}
