using UnityEngine;

/// <summary>
/// Holds no behaviour; the constructor and callbacks do nothing.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    public EnemyAI()
    {

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
