/*
 * Damages players who stay inside a hazard. Start puts the object on layer 13 and adds a stay
 * trigger that calls OnTriggerEnter. Each Player-tagged collider in contact is sent otherDamaged
 * with the damage value, which is 0 unless setDamage has been called.
 */
using UnityEngine;
using ARPG.Action;

public class ActionGimmickDamage : MonoBehaviour
{
    private int damage;

    private void setDamage(int d)
    {
        this.damage = d;
    }

    private void Start()
    {
        base.gameObject.layer = 13;
        base.gameObject.AddComponent<ActionCollisionTrigger>().setCallback(new ActionCollisionTrigger.Callback(OnTriggerEnter), ActionCollisionTrigger.Event.Stay);
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag != "Player")
        {
            return;
        }
        c.SendMessage("otherDamaged", this.damage);
    }
}
