/*
 * A MonoBehaviour whose Start and Update hooks both have empty bodies.
 */
using UnityEngine;
using ChaseGame;

public class DaltefenTestTmpScene : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
