/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ScaleButtonTween : MonoBehaviour
{
	void Start()
    {
	
	}
	
	void Update()
    {
	
	}
}
