/*
 * Holds an Inspector-assigned sprite and exposes it read-only.
 */
using UnityEngine;

public class EnemyIcon : MonoBehaviour
{
    [SerializeField] private Sprite avatarIcon;
    public Sprite AvatarIcon { get => avatarIcon; }
}
