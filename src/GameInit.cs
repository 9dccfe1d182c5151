/*
 * Exposes two public static strings that can be read without an instance, while Start and Update
 * are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInit : MonoBehaviour
{
    public static string developerName = "Dornevo";
    public static string gameName = "Sniper Strike 3D";
    
    void Start()
    {
    }

    void Update()
    {
    }
}
