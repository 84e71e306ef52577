/*
 * Behavior tree action that finds a sideways dodge away from a nearby player bullet. It collects
 * non-enemy DrivenBullets in a box around the object and looks only at the first one found. If
 * that bullet is judged to be heading for the object, it takes the two directions perpendicular to
 * the bullet's flight and keeps the one whose offset point lies farther from the bullet.
 * VectorHelper.GetOneDir3 turns that vector into avoidDir, and a zero result fails the task.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Visual;

public class GetAvoidDir : Action
{
    public float checkDistance = 3f;
    public BehaviorDesigner.Runtime.SharedVector3Int avoidDir;


    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {

        avoidDir.Value = VectorHelper.GetOneDir3(GetAvoidVector());

        if (avoidDir.Value == Vector3Int.zero) return TaskStatus.Failure;

        return TaskStatus.Success;
    }

    Vector3 GetAvoidVector()
    {
        Vector3 avoidVect = Vector3.zero;

        List<DrivenBullet> playerBullets = PlayerBulletsArround();

        if (playerBullets.Count > 0)
        {
            // Only the first bullet in the OverlapBox result order is considered, even when
            // several are near.
            DrivenBullet bullet = playerBullets[0];
            if (WillHit(bullet.GetFlyDir(), bullet.transform.position))
            {
                Vector3 flyDir = playerBullets[0].GetFlyDir();

                // Crossing with up and then with down gives two opposite vectors perpendicular to
                // the flight.
                Vector3 leftVector = Vector3.Cross(flyDir, Vector3.up);
                Vector3 rightVector = Vector3.Cross(flyDir, Vector3.down);

                Vector3 leftPos = transform.position + leftVector;
                Vector3 rightPos = transform.position + rightVector;

                if (Vector3.Distance(leftPos, bullet.transform.position) > Vector3.Distance(rightPos, bullet.transform.position))
                {
                    avoidVect = leftVector;
                }
                else
                {
                    avoidVect = rightVector;
                }
            }
        }
        return avoidVect;
    }


    bool WillHit(Vector3 flyDir, Vector3 bulletPos)
    {
        // The offset is not normalized. With a unit-length flyDir, the test passes whenever the
        // object lies more than 0.9 units ahead along the flight line, whatever its sideways
        // distance.
        if (Vector3.Dot(transform.position - bulletPos, flyDir) > 0.9f) return true;
        return false;
    }
    List<DrivenBullet> PlayerBulletsArround()
    {
        // OverlapBox takes half extents, so the default checkDistance of 3 searches a 6 by 6 by 6
        // box.
        Collider[] cols = Physics.OverlapBox(gameObject.transform.position, new Vector3(checkDistance, checkDistance, checkDistance), Quaternion.identity);
        List<DrivenBullet> playerBullet = new List<DrivenBullet>();
        foreach (var col in cols)
        {

            DrivenBullet bullet = col.GetComponent<DrivenBullet>();
            if (bullet && !bullet.GetIsEnemyBullet())
            {

                playerBullet.Add(bullet);
            }
        }
        return playerBullet;
    }
}
