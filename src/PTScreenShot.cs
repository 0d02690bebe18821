/*
 * A component that only stores a supersize value, which is 2 by default.
 */
using UnityEngine;


public class PTScreenShot : MonoBehaviour
{
    public int supersize = 2;
}
