/*
 * Serializable settings for a drawing type: depth, render and physics materials, effects, hit and
 * fall sounds, fade time, density scale, cap on delete emitters and layer.
 */
using UnityEngine;

[System.Serializable]
public class DrawingAttributes{

    public float zDepth = 0;
    public Material material;
    public Material notPhysicalYet;
    public PhysicMaterial physicsMaterial;
    
    public GameObject particleEffect;
    public GameObject particleOnDeleteEffect;


    public AudioClip hardHit;
    public AudioClip fallSound;
    
    public float deleteFadeTime = 0.2f;
    public float densityScaleFactor = 1;

    public int maxOnDeleteEmitters = 5;
    public int layer = 22;
}
