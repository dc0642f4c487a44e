/*
 * A component whose Start and Update callbacks are both empty.
 */
using UnityEngine;

public class PanelCityState : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
    }
}
