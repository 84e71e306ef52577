using UnityEngine;

/// <summary>
/// Bullet definition asset: the stats a shooter hands to a pooled DrivenBullet. Enemies name it in
/// their AiSettingsContainer, tools in their fire effects.
/// </summary>
[CreateAssetMenu(fileName = "Bullet", menuName = "Tools/Bullet")]
public class BulletBase : ScriptableObject
{
    [SerializeField] private BulletStats bulletStats;

    /// <summary>
    /// A copy: a shooter that raises speed or damage (upgrades) does not change the asset.
    /// </summary>
    public BulletStats BulletStats { get => bulletStats; }
    public int damage { get => bulletStats.damage; }
    /// <summary>
    /// Tiles flown per world step.
    /// </summary>
    public int speed { get => bulletStats.speed; }

    /// <summary>
    /// Worth of the bullet when a tool is valued: its damage, plus half a point per tile of speed
    /// since a faster bullet reaches its target sooner. E.g. damage 2, speed 2 gives 3.
    /// </summary>
    public float GetBulletValue()
    {
        return bulletStats.damage + bulletStats.speed * 0.5f;
    }
}
