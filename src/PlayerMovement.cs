/*
 * An empty MonoBehaviour with only an empty public constructor.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public PlayerMovement()
    {

    }
}
