/*
 * Behaviour whose Start method runs no code.
 */
using UnityEngine;

public class HelpMn : MonoBehaviour
{
    void Start()
    {

    }
}
