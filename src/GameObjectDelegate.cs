/*
 * Event handler type receiving the GameObject that raised it, as UIButton clicks.
 */
using UnityEngine;

public delegate void GameObjectDelegate(GameObject sender);
