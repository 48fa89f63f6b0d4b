/*
 * Empty component whose Start and Update contain no code.
 */
using UnityEngine;

public class GameLogo : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
