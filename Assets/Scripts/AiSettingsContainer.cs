/*
 * Holds the inspector-set tuning for one AI enemy and exposes it through read-only properties. The
 * bool grids are turned into direction lists each time they are read. Level folds health, damage,
 * attack cells, wait time, bullet, movement and move directions into one difficulty score.
 * OnDrawGizmos draws an arrow for the look direction and a line path for the walk path. Static
 * events announce mouse enter and exit so other code can react to whichever container the pointer
 * is over.
 */
using BulletHell;
using System;
using System.Collections.Generic;
using Array2DEditor;
using UnityEngine;

public class AiSettingsContainer : MonoBehaviour {
  [Header("Level Specific")]
  [SerializeField] int bulletAmmount;
  /// <summary>
  /// Added unchanged at the end of Level, so it shifts the score up or down by hand.
  /// </summary>
  [SerializeField] float levelModifier;

  [Header("For Ai")]
  [SerializeField] Array2DBool attackPattern;
  [SerializeField] LayerMask attackBlockingMask;
  [SerializeField] Array2DBool spawnPattern;
  [SerializeField] Array2DBool moveDirections;
  [SerializeField] Array2DBool lookDirections;
  [SerializeField] Vector3Int[] walkPath;
  [SerializeField] int maxWaitTime;
  [SerializeField] int healthWhenToChangeState;
  [SerializeField] BulletBase bullet;
  [SerializeField] int initHealth;
  [SerializeField] Sprite vorstellerImage;
  [SerializeField] string aiName;
  [TextArea]
  [SerializeField] string description;
  [SerializeField] int damage;
  [SerializeField] Vector3 gizmoOffset;
  [SerializeField] string uniqueID;
  [SerializeField] Vector3Int lookDir;

  public LaserSetup laserSetup;

  // walk / move
  public enum Movement { Static, Steer, Random }
  /// <summary>
  /// Only Level reads movement here: Steer adds 12 per walk step, Random adds 10, and Static adds
  /// nothing.
  /// </summary>
  [SerializeField] Movement movement = Movement.Steer;
  /// <summary>
  /// When false, Level skips the attack cell count.
  /// </summary>
  [SerializeField] bool patternAttack = true;
  [SerializeField] bool mustSeePlayerToAttack = true;
  [SerializeField] int walkSteps = 1;

  /// <summary>
  /// Each read calls the helper again on the serialized grid, so a caller that reads it in a loop
  /// repeats the conversion; the Raw properties hand out the grid itself.
  /// </summary>
  public List<Vector3Int> AttackPattern { get { return Array2DHelper.BoolArrayToVector3IntDir(attackPattern); } }
  public Array2DBool AttackRawGrid { get { return attackPattern; } }
  public List<Vector3Int> SpawnPattern { get { return Array2DHelper.BoolArrayToVector3IntDir(spawnPattern); } }
  public List<Vector3Int> MoveDirections { get { return Array2DHelper.BoolArrayToVector3IntDir(moveDirections); } }
  public Array2DBool MoveRawGrid { get { return moveDirections; } }
  public List<Vector3Int> LookDirections { get { return Array2DHelper.BoolArrayToVector3IntDir(lookDirections); } }
  public int MaxWaitTime { get { return maxWaitTime; } }
  public int HealthWhenToChangeState { get { return healthWhenToChangeState; } }
  public BulletBase Bullet { get { return bullet; } }
  public int InitHealth { get { return initHealth; } }
  public Sprite VorstellerImage { get { return vorstellerImage; } }
  public string AiName { get { return aiName; } }
  public int WalkSteps { get { return walkSteps; } }
  public int Damage { get { return damage; } }
  public string UniqueID { get { return uniqueID; } }
  public Vector3Int[] WalkPath { get { return walkPath; } }
  /// <summary>
  /// The only property with a setter; OnDrawGizmos reads the same field, so a changed direction
  /// shows up in the scene view arrow.
  /// </summary>
  public Vector3Int LookDir { get { return lookDir; } set { lookDir = value; } }
  public LayerMask AttackBlockingMask { get { return attackBlockingMask; } }
  public bool MustSeePlayerToAttack { get { return mustSeePlayerToAttack; } }

  void OnDrawGizmos() {
    Gizmos.color = Color.white;
    Vector3 leftCorner = transform.position + new Vector3(-1, 0, 0); // offset because center pivot

    GUIStyle textStyle = new GUIStyle();
    textStyle.normal.textColor = Color.white;
    textStyle.fontSize = 11;

    int extended = 0;
    string displayString = "LEVEL " + Level();

    // lookDir
    if (lookDir != Vector3.zero) {
      DrawArrow.ForGizmo(transform.position, lookDir, 3f, 20f, 0.5f);
    }

    if (extended != 0) {
      displayString += "\nhealth: " + initHealth;
      displayString += "\nwaitTime: " + maxWaitTime;
      displayString += "\nstepsPerRound: " + walkSteps;
      displayString += "\ndamage: " + damage;
      if (bullet != null) {
        displayString += "\nbullet: " + bullet.name + "(damage " + bullet.damage + ")";
      }

      float sizeOfCube = 0.3f;
      // Attackmatrix
      if (attackPattern != null && PatternContainsValue(attackPattern)) {
        float xCorner = transform.position.x - attackPattern.GridSize.x * sizeOfCube / 2f + sizeOfCube;
        float zCorner = attackPattern.GridSize.y * sizeOfCube + transform.position.z;
        float yCorner = 0;
        Vector3 corner = new Vector3(xCorner, yCorner, zCorner) + gizmoOffset;
        for (int x = 0; x < attackPattern.GridSize.x; x++) {
          for (int y = 0; y < attackPattern.GridSize.y; y++) {
            Vector3 spawnPoint = corner + (new Vector3(x, 0, y) * sizeOfCube);
            if (attackPattern.GetCell(x, y)) {
              Gizmos.DrawCube(spawnPoint, new Vector3(sizeOfCube, sizeOfCube, sizeOfCube));
            } else {
              Gizmos.DrawWireCube(spawnPoint, new Vector3(sizeOfCube, sizeOfCube, sizeOfCube));
            }
          }
        }
      }
    }

    // walkPath
    if (walkPath != null) {
      // walkPath holds relative steps, each chained from the previous endpoint and starting at the
      // object; steps (1,0,0) and (0,0,2) draw lines from p to p+(1,0,0) to p+(1,0,2).
      Vector3 lastPoint = transform.position;
      foreach (Vector3 offset in walkPath) {
        Vector3 newPoint = lastPoint + offset;
        Gizmos.DrawLine(lastPoint, newPoint);
        lastPoint = newPoint;
      }
    }
  }

  /// <summary>
  /// Sums weighted terms into a difficulty score. Example: health 5, damage 2, pattern attack with
  /// 3 cells, wait 4, no bullet, Steer with 1 step, 2 move cells and modifier 0 give 10+2+6+6+12+2
  /// = 38.
  /// </summary>
  public float Level() {
    float healthWeight = 2f;

    float bulletWeight = 6f;
    float bulletDamageShare = 1f;
    float moveDirectionWeight = 1f;
    float waitTimeWeight = 1f;
    float attackCellWeight = 2f;
    float damageWeight = 1f;

    float level = initHealth * healthWeight;

    level += damage * damageWeight; // damage of attack extra

    // patternAttack specific
    if (patternAttack) level += FieldAmmount(attackPattern) * attackCellWeight;

    // Shorter waits score higher: a wait of 4 adds 6, and a wait above 10 subtracts, so 12 gives
    // -2.
    level += (10 - maxWaitTime) * waitTimeWeight;

    // if there is a bullet
    if (bullet) {
      float bulletdamageGrouth = bullet.damage * bulletAmmount * bulletDamageShare;
      // bulletDamageShare splits weight between bullet damage and speed; at 1 the speed term is
      // zero.
      float spawnrateGrouth = bullet.speed * bulletAmmount * (1f - bulletDamageShare);

      // With share 1, bullet damage 1 and bulletAmmount 3, this adds 3 * 6 = 18.
      level += (bulletdamageGrouth + spawnrateGrouth) * bulletWeight;
    }

    // steps
    if (movement == Movement.Steer) {
      level += 12 * walkSteps;
    } else  if (movement == Movement.Random) {
      level += 10 * walkSteps;
    }

    // Counted whatever the movement mode, so a Static AI with move cells still gains from them.
    level += FieldAmmount(moveDirections) * moveDirectionWeight; // move directions

    level += levelModifier;

    return level;
  }

  /// <summary>
  /// Stops at the first true cell; an all-false grid returns false.
  /// </summary>
  bool PatternContainsValue(Array2DBool pattern) {
    foreach (var item in pattern) {
      if (item) {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Counts true cells; Level weighs the attack grid at 2 per cell and the move grid at 1.
  /// </summary>
  int FieldAmmount(Array2DBool pattern) {
    int count = 0;
    foreach (var item in pattern) {
      if (item) {
        count++;
      }
    }

    return count;
  }

  /// <summary>
  /// Static, so a subscriber hears from every container in the scene; the argument says which one
  /// the pointer is over.
  /// </summary>
  public static Action<AiSettingsContainer> OnOverAiSettings;
  public static Action OnExitAiSettings;
  /// <summary>
  /// Unity sends mouse messages only to objects with a collider; exit carries no argument, so
  /// listeners clear whatever they showed.
  /// </summary>
  public void OnMouseEnter() {
    OnOverAiSettings?.Invoke(this);
  }
  void OnMouseExit() {
    OnExitAiSettings?.Invoke();
  }
}
