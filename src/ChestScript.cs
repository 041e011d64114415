using UnityEngine;


public class ChestScript : MonoBehaviour
{
    /// <summary>
    /// Data only; this component has no behaviour.
    /// </summary>
    public int id;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
