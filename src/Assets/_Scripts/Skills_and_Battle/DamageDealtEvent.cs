/*
 * Unity event carrying the Player that an enemy damaged; Inspector-serializable.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class DamageDealtEvent : UnityEvent<Player>{};
