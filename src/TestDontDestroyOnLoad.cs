/*
 * Keeps its GameObject alive across scene loads, from Awake on.
 */
using UnityEngine;

public class TestDontDestroyOnLoad : MonoBehaviour 
{
	
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
