/*
 * Holds three transform references and two flags; its Update does nothing.
 */
using UnityEngine;

public class HeatDistToggler : MonoBehaviour {

    public Transform temp1;
    public Transform temp2;
    public Transform temp3;
    bool Objon = true;
    bool FSon = true;

    void Update() {
    }
}
