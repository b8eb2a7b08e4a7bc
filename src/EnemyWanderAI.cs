/*
 * Declares a behaviour with no members, so enemies get no code from it.
 */
using UnityEngine;

public class EnemyWanderAI : MonoBehaviour
{
}
