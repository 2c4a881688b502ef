using UnityEngine;
using System.Collections;

/// <summary>
/// Index of each clip in the goat model's Animation, in the order the clips are added.
/// </summary>
public enum GoatAnimations {
	kGoatAnimIdle = 0,
	kGoatAnimWalk = 1,
	kGoatAnimRun = 2,
	kGoatAnimHit = 3,
	kGoatAnimDeath = 4,
	kGoatAnimHowl = 5
};
