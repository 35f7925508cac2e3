/*
 * Casts magic, skills and soul attacks for a player, syncs position over Photon, and runs the
 * stage-warp, clear, result and meeting-room steps. useMagic runs on the casting side: it checks
 * the button slot, picks a target, applies any heal or buff at once, and then calls magic_effect
 * locally and by RPC on other clients. magic_effect starts magic_anim for the cast pose and
 * play_magic_effect, which waits out the delays and then fires bullets, hits enemies in an area or
 * shows buff visuals. warp fades the screen, puts the player on stage -1 through warpRPC and hands
 * control back once warp2 ends. startMeeting sets start_meeting, after which magic_effect and
 * warpRPC do nothing. Flags such as attacking, stage, vk_disabled, cleared and meeting are shared
 * by these methods and by the RPC receivers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorbetor;
using ARPG.Action;
using ARPG.Action.Define;
using ARPG;

public partial class ActionPlayer : Photon.MonoBehaviour
{
    /// <summary>
    /// Returns false for id 0, while damaged, for an unknown id, when the slot is blocked by the
    /// current attacking state, or when a self-buff resolves to no StatusUp. btn 0 and 1 are skill
    /// slots, 2 is soul, and values of 3 and up reach play_magic_effect as items. A negative btn
    /// skips the slot handling. SkillAttack returns true without broadcasting magic_effect. Every
    /// other path ends by sending magic_effect to self and others.
    /// </summary>
    bool useMagic(int magic_id, int btn = -1, int combo = 0)
    {
        if (magic_id == 0) return false;
        Log.d(string.Format("useMagic[{0}]", magic_id));
        if (damaged) return false;
        MagicParam param = dtm.Magic(magic_id);
        if (param == null) { Log.e(string.Format("MagicID {0} is not Exist!", magic_id)); return false; }
        if (btn >= 0)
        {
            // A normal attack in progress is cut short so the skill or soul can take over from it.
            if (attacking == Attacking.Normal) { attack_cancel = true; attack_end(false); }
            if (btn < 2)
            {
                // スキル
                if (attacking > Attacking.Skill) return false;
                // 予約
                waitSkill[btn].start(param.mp, pstatus.Up.Skill, false);

                // Skill use counts are kept per slot, and only for this client's own player.
                if (game != null && isMyPlayer())
                {
                    game.getApolloData().mSkillCount[btn]++;
                }
                if (isMyPlayer())
                {
                    // The HUD gauge for the used slot drops to 0 as soon as the skill is reserved.
                    act2d.setSkillValue(btn, 0);
                    if (btn < 2) PlayerSE.PlayActionVoice("skill", 4, 100);
                }
            }
            else if (btn == 2)
            {
                // ソウル
                if (attacking > Attacking.Soul) return false;
                // Only CPU players run soulEffectRPC locally. The RPC below goes to the other
                // clients in every case.
                if (is_cpu) soulEffectRPC();
                rpc.RPC("soulEffectRPC", PhotonTargets.Others);

                // 技発動エフェクト
                dtm.PlayEffect(179, model.transform);

                // Using the soul empties SP, and the second argument is passed as true.
                setSP(0, true);
                if (game != null && isMyPlayer())
                {
                    game.getApolloData().mSoulCount++;
                }
                if (isMyPlayer())
                {
                    game.sendAutoWord(ActionMain.AutoWord.ID.Fortis);
                }
            }
        }

        if (btn == 2)
        {
            // ソウル発動時には無敵フラグON
            no_damage = 3.0f;
        }

        // Incremented once for every cast that gets past the checks above.
        ++attack_unique_id;

        // 技のターゲット位置
        GameObject magic_target = acam.lockonEnemy;
        // The position before the cast is kept as the origin for distances and is later given to
        // setMoveTarget, so the player stays where the cast began.
        Vector3 my_pos = transform.position;
        Vector3 target_dir = Utility.rotateVector(Vector3.forward, transform.rotation);
        Vector3 target_vec = Vector3.zero;
        if (magic_target)
        {
            Vector3 enemy_pos = magic_target.transform.position;
            // Types 5 and below keep the lock-on target at any distance. Other types keep it only
            // inside the area: a negative angle uses the rectangle test and any other angle uses
            // the sector test.
            bool res = param.type <= 5 || (param.angle < 0 ? checkRect(enemy_pos, param.range, param.angle) : checkSector(enemy_pos, param.range, param.angle));
            if (!res)
            {
                magic_target = null;
            }
            else
            {
                target_vec = enemy_pos - my_pos;
            }
        }
        // With no usable lock-on, the nearest valid enemy inside the area becomes the target. Here
        // only a positive angle uses the sector test, so an angle of exactly 0 takes the rectangle
        // test in this fallback.
        if (magic_target == null)
        {
            Vector3 target_pos_tmp = Vector3.zero;
            // Starting at MaxValue means the first enemy in the area always wins. Because the
            // comparison is strict, an enemy at the same distance as the current best does not
            // replace it.
            float dist_tmp = float.MaxValue;
            if (param.angle > 0)
            {
                for (int i = 0, n = enemies.Count; i < n; i++)
                {
                    ActionEnemy e = enemies[i];
                    if (isValidEnemy(e))
                    {
                        Vector3 enemy_pos = e.transform.position;
                        bool res = checkSector(enemy_pos, param.range, param.angle);
                        if (res)
                        {
                            float dist = Vector3.Distance(my_pos, enemy_pos);
                            if (dist < dist_tmp)
                            {
                                magic_target = e.gameObject;
                                target_pos_tmp = enemy_pos;
                                dist_tmp = dist;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0, n = enemies.Count; i < n; i++)
                {
                    ActionEnemy e = enemies[i];
                    if (isValidEnemy(e))
                    {
                        Vector3 enemy_pos = e.transform.position;
                        bool res = checkRect(enemy_pos, param.range, param.angle);
                        if (res)
                        {
                            float dist = Vector3.Distance(my_pos, enemy_pos);
                            if (dist < dist_tmp)
                            {
                                magic_target = e.gameObject;
                                target_pos_tmp = enemy_pos;
                                dist_tmp = dist;
                            }
                        }
                    }
                }
            }

            if (magic_target != null)
            {
                target_vec = target_pos_tmp - my_pos;
            }
            else
            {
                // With no target, the aim point is param.offset units straight ahead. For example,
                // offset 5 while facing +Z gives (0, 0, 5).
                target_vec = target_dir * param.offset;
            }
        }

        // -1 means play_magic_effect adds no extra wait, since it waits only for a delay above 0.
        float delay = -1;
        // Attack types keep EnemyMulti unless one of the branches below changes it.
        EffectType et = EffectType.EnemyMulti;
        MagicType type = (MagicType)param.type;
        // ma is true only for button casts. Receivers then set attacking to Skill and play the
        // cast animation.
        bool ma = btn >= 0;
        // Party effects are types 1001 to 1999 and 8 to 11. ArcHeal heals nearby players, and
        // every other type here maps to one StatusUp that setStatusAllPlayer applies to the
        // players in the area.
        if (1000 < param.type && param.type < 2000 || 8 <= param.type && param.type <= 11)
        {
            et = EffectType.PlayerMulti;
            if (type == MagicType.ArcHeal)
            {
                // Heal amount is power plus the addon heal, cast to int. For example, power 200
                // plus addon 30.7 gives 230.
                int addhp = (int)dparam.getAddonHeal();
                int hp = param.power + addhp;
                healPlayers(param.range, hp);
            }
            else
            {
                StatusUp stu = StatusUp.None;
                // Buff duration comes from param.data. The Up1 types add the addon buff time: data
                // 30 with addon 5 gives 35.
                float time = param.data;
                float time2 = 0;
                if (type == MagicType.FinalPower)
                {
                    stu = StatusUp.NoDamage;
                }
                else if (type == MagicType.BigBang)
                {
                    stu = StatusUp.All;
                }
                else if (type == MagicType.CuspZone)
                {
                    stu = StatusUp.Skill;
                }
                else if (type == MagicType.CriticalGong)
                {
                    stu = StatusUp.Critical;
                }
                else if (type == MagicType.GrassBreeze)
                {
                    stu = StatusUp.AttackSpeed;
                }
                else if (type == MagicType.ThunderFlower)
                {
                    stu = StatusUp.StiffAttack;
                    // ThunderFlower is the only party buff here that passes a second time value,
                    // taken from st_time.
                    time2 = param.st_time;
                }
                else if (type == MagicType.Harvest)
                {
                    stu = StatusUp.HpRecoverAttack;
                }
                else if (type == MagicType.Destroy)
                {
                    stu = StatusUp.PhisicalAttack;
                }
                else if (type == MagicType.HyperBarrier)
                {
                    stu = StatusUp.PhisicalDefence;
                }
                else if (type == MagicType.MagicPollen)
                {
                    stu = StatusUp.MagicalAttack;
                }
                else if (type == MagicType.WallLeaves)
                {
                    stu = StatusUp.MagicalDefence;
                }
                else if (type == MagicType.Revival)
                {
                    stu = StatusUp.Attack;
                }
                else if (type == MagicType.Resistance)
                {
                    stu = StatusUp.Defence;
                }
                else if (type == MagicType.PetalSpiral)
                {
                    stu = StatusUp.Item;
                }
                else if (type == MagicType.Fine)
                {
                    stu = StatusUp.TroubleCancel;
                }
                else if (type == MagicType.PAtkUp1)
                {
                    stu = StatusUp.PhisicalAttack;
                    time += dparam.getAddonBuff();
                }
                else if (type == MagicType.PDefUp1)
                {
                    stu = StatusUp.PhisicalDefence;
                    time += dparam.getAddonBuff();
                }
                else if (type == MagicType.MAtkUp1)
                {
                    stu = StatusUp.MagicalAttack;
                    time += dparam.getAddonBuff();
                }
                else if (type == MagicType.MDefUp1)
                {
                    stu = StatusUp.MagicalDefence;
                    time += dparam.getAddonBuff();
                }
                // A negative range reaches every player on the caster's stage. Otherwise the
                // sector test filters them.
                setStatusAllPlayer(stu, time, param.power, time2, param.range, param.angle);
            }
        }
        else if (2002 <= param.type && param.type <= 2009
            || 19 <= param.type && param.type <= 22
            || magic_id == StdId.getChargeOn() || magic_id == StdId.getSuperArmor())
        {
            // Self-only buffs are types 2002 to 2009 and 19 to 22, plus the two ids checked by
            // magic_id. Those ids are tested before the type, so they win over any type mapping.
            et = EffectType.PlayerSingle;
            StatusUp stu = StatusUp.None;
            float time = param.data;
            float time2 = 0;
            if (magic_id == StdId.getChargeOn())
            {
                stu = StatusUp.ChargeOn;
            }
            else if (magic_id == StdId.getSuperArmor())
            {
                stu = StatusUp.SuperArmor;
            }
            else if (type == MagicType.PMAtkDefUp)
            {
                stu = StatusUp.All;
            }
            else if (type == MagicType.PMAtkUp1)
            {
                stu = StatusUp.Attack;
            }
            else if (type == MagicType.PMDefUp1)
            {
                stu = StatusUp.Defence;
            }
            else if (type == MagicType.PAtkUp2)
            {
                stu = StatusUp.PhisicalAttack;
                time += dparam.getAddonBuff();
            }
            else if (type == MagicType.PDefUp2)
            {
                stu = StatusUp.PhisicalDefence;
                time += dparam.getAddonBuff();
            }
            else if (type == MagicType.MAtkUp2)
            {
                stu = StatusUp.MagicalAttack;
                time += dparam.getAddonBuff();
            }
            else if (type == MagicType.MDefUp2)
            {
                stu = StatusUp.MagicalDefence;
                time += dparam.getAddonBuff();
            }
            else if (type == MagicType.SoulUp)
            {
                stu = StatusUp.Soul;
            }
            else if (type == MagicType.MagicUp)
            {
                stu = StatusUp.Skill;
            }
            else if (type == MagicType.Expansion)
            {
                stu = StatusUp.Expansion;
            }

            // A type that matches none of the branches stops here with false, and magic_effect is
            // not sent.
            if (stu == StatusUp.None)
            {
                return false;
            }

            setStatusUp(stu, time, param.power, time2, string.Empty);

            // MagicUp also restarts both skill-slot waits. It passes the buff duration as the
            // first argument and true as the third, where a skill use passes param.mp and false.
            if (type == MagicType.MagicUp)
            {
                // つづけて発動する技のMP消費を減少させる
                if (waitSkill[0] != null)
                {
                    waitSkill[0].start(time, pstatus.Up.Skill, true);
                }
                if (waitSkill[1] != null)
                {
                    waitSkill[1].start(time, pstatus.Up.Skill, true);
                }
            }
        }
        else if (type == MagicType.StiffRecover)
        {
            // Both recovery types call cancelDown. StiffRecover does so only while stiff, and
            // PoisonRecover only while poison is above 0.
            if (pstatus.Down.Stiff)
            {
                pstatus.cancelDown();
            }
        }
        else if (type == MagicType.PoisonRecover)
        {
            if (pstatus.Down.Poison > 0)
            {
                pstatus.cancelDown();
            }
        }
        else if (type == MagicType.HpRecover1)
        {
            et = EffectType.PlayerMulti;
            int addhp = (int)dparam.getAddonHeal();
            int hp = param.power + addhp;
            healPlayers(param.range, hp);
        }
        else if (type == MagicType.HpRecover2)
        {
            et = EffectType.PlayerSingle;
            int add_portion = (int)dparam.getAddonPortion();
            // Potion healing scales power by the item multiplier and then adds the addon. For
            // example, power 100 with Up.Item 1.5 and addon 20 gives 170.
            int hp = (int)(param.power * pstatus.Up.Item + add_portion);
            healPlayers(param.range, hp);
        }
        else if (type == MagicType.Stiff)
        {
            et = EffectType.EnemyStatus;
            // power is read as hundredths of a second, so 150 gives a 1.5 second stun. param.data
            // goes to the enemies as an int.
            float time = param.power / 100.0f;
            sendMessageEnemies("stunShock", param.range, (int)param.data, time);
        }
        else if (type == MagicType.RangeSingle)
        {
            et = EffectType.EnemySingle;
        }
        else if (type == MagicType.SkillAttack)
        {
            // The coroutine handles the whole skill. The method returns before the turn,
            // setMoveTarget and the magic_effect broadcast.
            StartCoroutine(skillAttack(magic_target, param));
            return true;
        }
        else if (type == MagicType.SkillEffect)
        {
            // SkillEffect runs the skill coroutine and also sends the effect as a Collision type
            // with no cast animation. The effect is delayed until the time of the first sequence
            // step of the table entry chosen by param.attack.
            StartCoroutine(skillAttack(magic_target, param));
            type = MagicType.Collision;
            ma = false;
            AttackSkillTbl stbl = attack_stbl[param.attack];
            if (stbl != null)
            {
                delay = stbl.seq[0].time;
            }
        }

        if ((magic_target != null && (int)type <= 5))
        {
            // Atan2(x, z) gives the yaw measured from +Z. For example, a target vector of (1, 0,
            // 1) gives 45 degrees.
            r_y = Mathf.Atan2(target_vec.x, target_vec.z) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, r_y, 0);
        }

        // The move target is reset to the position before the cast, so movement code does not
        // carry on toward an older destination.
        setMoveTarget(my_pos);

        float ry = transform.rotation.eulerAngles.y;
        // Flattening the vector makes vec.y 0 on every receiver. play_magic_effect turns toward
        // the target only when vec.y is 0 and uses vec.y for bullet pitch.
        target_vec.y = 0;
        magic_effect(magic_id, target_vec, (int)et, ma, delay, false, 1.0f, ry, btn, combo);
        // Remote copies get btn -2. That is neither soul (2) nor item (3 and up), and being below
        // 2 it still takes the crit values in the non-physical damage path.
        rpc.RPC("magic_effect", PhotonTargets.Others,
            magic_id, target_vec, (int)et, ma, delay, false, 1.0f, ry, -2, combo
        );
        return true;
    }

    [RPC]
    void magic_effect(int id, Vector3 vec, int effect, bool ma, float delay, bool physical, float power, float ry, int btn, int combo)
    {
        // Effects are dropped once the meeting room has begun or before the player has started.
        // The visual effect also needs a non-zero effect type and the valid flag.
        if (start_meeting) return;
        if (!started) return;
        if (effect != 0 && valid) StartCoroutine(play_magic_effect(id, vec, (EffectType)effect, delay, physical, power, btn, combo));
        if (ma)
        {
            attacking = Attacking.Skill;
            StartCoroutine(magic_anim(id, ry));
        }
    }

    IEnumerator magic_anim(int id, float ry)
    {
        while (anim_dont_change) yield return 0;
        // The clip is chosen by id range: kenrei from 450000, magic from 400000, and item below
        // that.
        string key = 450000 <= id ? animc.kenrei : 400000 <= id ? animc.magic : animc.item;
        animPlay(key);
        // magic_time is the clip end on the realtimeSinceStartup clock, and update_magic becomes
        // the update routine.
        magic_time = anim[key].length + ActionMain.Time_realtimeSinceStartup;
        set_update(update_magic);
        // Remote copies take the caster's yaw, because the turn in useMagic runs only on the
        // casting side.
        if (!isMyPlayer()) transform.rotation = Quaternion.Euler(0, ry, 0);
    }

    IEnumerator play_magic_effect(int id, Vector3 vec, EffectType effect, float delay, bool physical, float power, int btn, int combo)
    {
        // The extra delay from SkillEffect runs first, then the magic's own delay.
        if (delay > 0) yield return new WaitForSeconds(delay);

        MagicParam param = dtm.Magic(id);

        yield return new WaitForSeconds(param.delay);

        // On the local side, a normal attack started during the wait drops every non-soul effect.
        // Items are used only after both delays.
        if (isLocalPlayer())
        {
            if (attacking == Attacking.Normal && btn != 2) yield break;
            if (btn >= 3)
            {
                useItem(id, btn);
            }
        }
        int pow = 0;
        EnemyStatus.Parameter[] sp = null;
        // Non-physical bullets use a fixed range of 20. Physical ones use param.range.
        float range = 20f;
        float cr = 0;
        float cb = 0;
        // Physical power is PPA times the power argument, with addon enemy statuses and crit
        // values. Non-physical power multiplies param.power by a factor chosen by id: below 400000
        // it is 100 / devparam.c2, below 450000 it is PMA, otherwise PKA. For example, PMA 1.2
        // with power 150 gives 180.
        if (physical)
        {
            pow = (int)(dparam.PPA * power);
            sp = dparam.AddOnEnemyStatus;
            range = param.range;

            cr = dparam.cr;
            cb = dparam.cb;
        }
        else
        {
            float pma = id < 400000 ? 100f / devparam.c2 : id < 450000 ? dparam.PMA : dparam.PKA;
            pow = (int)(pma * param.power);
            // An enemy status is attached only when the magic defines a status above 0.
            if (param.status > 0) sp = new EnemyStatus.Parameter[1] { new EnemyStatus.Parameter(param) };

            // Crit values apply only below btn 2. That covers the skill slots, -1 and the -2 sent
            // to remote copies, and leaves soul and items at 0.
            if (btn < 2)
            {
                cr = dparam.cr;
                cb = dparam.cb;
            }
        }

        // ワールドカップ用LR参照カウンター耐性アップ
        float force = id == 401302 ? 1000 : 10;

        AttackData data = new AttackData();
        int type = physical ? 2 : 3;
        // The equip parameters are looked up by the numeric form of user_id.
        EquipParameter ep = game.getEquipParameter(int.Parse(user_id), mIsNpc);
        data.setEqupParameter(ep);
        data.set(this, pow, param.attr, false, force, param, sp, type, combo, null, cr, cb, false);
        data.setAddonCritical(dparam.getAddonCritical());
        data.setSpecial(dparam.special);

        // The turn applies only to flat vectors of types 5 and below. The 0.1 magnitude check
        // avoids LookAt on the player's own position when there is no aim vector.
        if (vec.y == 0)
        {
            MagicType mt = (MagicType)param.type;
            if ((int)mt <= 5)
            {
                float m = vec.magnitude;
                if (m > 0.1f)
                {
                    Vector3 pos = vec + transform.position;
                    transform.LookAt(pos);
                }
            }
        }

        float ry = transform.rotation.eulerAngles.y;

        // Types below 5 fire bullets from the player raised by offset. data2 is the bullet count,
        // with a minimum of 1. data3 is the gap between bullets: seconds for type 4 and degrees of
        // spread for the others.
        if (param.type < 5)
        {
            Vector3 pos = transform.position;
            pos.y += param.offset;
            int num = (int)param.data2;
            if (num < 1) num = 1;
            float size = param.data3;

            if (param.type == 4)
            {
                // Type 4 fires every bullet straight ahead, one after another, waiting size
                // seconds between shots.
                for (int i = 0; i < num; ++i)
                {
                    Quaternion qq = Quaternion.Euler(0, ry, 0);
                    Vector3 vv = Utility.rotateVector(Vector3.forward, qq);
                    GameObject obj = dtm.PlayLoadedEffect(param.effect, null, pos, qq);
                    if (obj != null)
                    {
                        ActionPlayerBullet c = obj.AddComponent<ActionPlayerBullet>();
                        c.fire(data, vv, this, range);
                    }
                    yield return new WaitForSeconds(size);
                }
            }
            else
            {
                // The fan starts (num - 1) / 2 steps to the left, using integer division. For
                // example, 3 bullets at 15 degrees go at ry-15, ry and ry+15. With 4 bullets the
                // start is still ry-15, so they go up to ry+30.
                float ry2 = ry - (num - 1) / 2 * size;
                for (int i = 0; i < num; ++i)
                {
                    // Pitch comes from vec.y. Since useMagic always sends y as 0, these bullets
                    // fly level.
                    float rx = -Mathf.Atan2(vec.y, Mathf.Sqrt(vec.x * vec.x + vec.z * vec.z)) * 180f / Mathf.PI;
                    Quaternion qq = Quaternion.Euler(rx, ry2, 0);
                    Vector3 vv = Utility.rotateVector(Vector3.forward, qq);
                    GameObject obj = dtm.PlayLoadedEffect(param.effect, null, pos, qq);
                    if (obj != null)
                    {
                        ActionPlayerBullet c = obj.AddComponent<ActionPlayerBullet>();
                        c.fire(data, vv, this, range);
                    }
                    ry2 += size;
                }
            }
        }
        else if (param.type == 5 || param.type == 3003)
        {
            // Types 5 and 3003 are passed whole to meff together with the attack data.
            meff.Play(id, null, transform.position, transform.rotation, data);
        }
        else if (effect >= EffectType.EnemySingle)
        {
            // Area hits loop over a copy of enemies taken before any damage is sent. The loop
            // covers the enemies present at that moment even if a damage handler changes the list.
            bool nohit = true;
            int num = enemies.Count;
            ActionEnemy[] tmp = new ActionEnemy[num];
            for (int i = 0; i < num; ++i) tmp[i] = enemies[i];
            for (int i = 0; i < num; ++i)
            {
                ActionEnemy e = tmp[i];
                if (isValidEnemy(e))
                {
                    Vector3 epos = e.transform.position;
                    bool hit = param.angle < 0 ? checkRect(epos, param.range, param.angle) : checkSector(epos, param.range, param.angle);
                    if (hit)
                    {
						 // Each client plays the hit effect on every enemy in the area, but only
						 // the side for which isMine is true sends the damage.
						 nohit = false;
                        Vector3 v = (epos - transform.position).normalized;
                        data.vec = v;
                        // ダメージ計算は、自分のみが行うようにする
                        // （敵キャラのローカルオーナーのみがダメージ計算を行うことを前提としたメソッドのため）
                        if (isMine())
                        {
							Log.saikawa (" ActionPlayer.play_magic_effect");
                            e.gameObject.SendMessage("get_damaged", data);
                        }

                        if (param.effect > 0)
                        {
                            dtm.PlayEffect(param.effect, epos);
                        }
                    }
                }
            }

            // On a miss, the effect is played half the range ahead. For example, range 10 shows it
            // 5 units in front.
            if (nohit)
            {
                if (param.effect > 0)
                {
                    Quaternion q = Quaternion.Euler(0, ry, 0);
                    Vector3 v = Utility.rotateVector(Vector3.forward * param.range * 0.5f, q);
                    dtm.PlayEffect(param.effect, transform.position + v);
                }
            }
        }
        else if (param.effect > 0)
        {
            // Buff visuals: PlayerSingle plays only on the caster. PlayerMulti plays on every
            // player on the stage, or only on those inside the sector when the range is not
            // negative.
            if (effect == EffectType.PlayerSingle)
            {
                dtm.PlayEffect(param.effect, model.transform, transform.position);
            }
            else if (effect == EffectType.PlayerMulti)
            {
                List<ActionPlayer> players = game.getPlayers(stage);
                int num = players.Count;
                for (int i = 0; i < num; i++)
                {
                    ActionPlayer e = players[i];
                    if (e == null) continue;
                    Vector3 epos = e.transform.position;
                    if (param.range < 0 || checkSector(epos, param.range, param.angle))
                    {
                        dtm.PlayEffect(param.effect, model.transform, epos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends a fixed 999999999 damage to every valid enemy. Unlike play_magic_effect, it does no
    /// area test and no isMine check.
    /// </summary>
    void debug_kill(int id)
    {
        MagicParam param = dtm.Magic(id);
        AttackData data = new AttackData();
        data.set(this, 999999999, param.attr, false, 0, param, null, 2, 0, null, 0, 0, false);

        int num = enemies.Count;
        List<ActionEnemy> tmp = new List<ActionEnemy>();
        for (int i = 0; i < num; ++i) tmp.Add(enemies[i]);
        for (int i = 0; i < num; ++i)
        {
            ActionEnemy e = tmp[i];
            if (isValidEnemy(e))
            {
                Vector3 v = (e.transform.position - transform.position).normalized;
                data.vec = v;
                // ダメージ計算は、自分のみが行うようにする
                // （敵キャラのローカルオーナーのみがダメージ計算を行うことを前提としたメソッドのため）
				Log.saikawa (" ActionPlayer.debug_kill");
                e.gameObject.SendMessage("get_damaged", data);
            }
        }
    }

    /// <summary>
    /// The writer sends the position and then the yaw, so the reader must take them in that order.
    /// Received values set move_target rather than the transform, and the yaw is taken only for
    /// other players.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            if (is_myplayer)
            {
                stream.SendNext(transform.position);
            }
            else
            {
                stream.SendNext(transform.position);
            }
            stream.SendNext(transform.rotation.eulerAngles.y);
        }
        else
        {
            Vector3 pos = (Vector3)stream.ReceiveNext();
            float ry = (float)stream.ReceiveNext();
            move_target = pos;
            // synch is one half of isStarted, so a player counts as started only after at least
            // one update has been received.
            synch = true;
            if (isOtherPlayer())
            {
                r_y = ry;
            }
            // While no animation is forced, the player idles when within 0.01 of the synced
            // position and walks otherwise.
            if (started && !anim_played)
            {
                if (Vector3.Magnitude(move_target - transform.position) < 0.01f)
                {
                    anim_stop();
                }
                else
                {
                    anim_move(MoveType.Normal);
                }
            }
        }
    }

    /// <summary>
    /// Stopping coroutines keeps pending magic effects, warps and keypad timers from running after
    /// destroy. The shared status is also reset.
    /// </summary>
    void OnDestroy()
    {
        acol = null;
        StopAllCoroutines();
        if (pstatus != null) pstatus.reset();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer pl)
    {
        Log.w("OnPhotonPlayerDisconnected " + pl.name);
        // Only the host takes over a character whose owner left, and it runs that character as a
        // CPU.
        if (game != null && game.isHost() && pl == mPhotonPlayerOwner)
        {
            setCpu();
        }
    }

    void OnLeftRoom()
    {
    }

    public int getStage()
    {
        return stage;
    }

    /// <summary>
    /// The game is told the old and new stage before the field changes. A negative stage is not
    /// passed on to se.
    /// </summary>
    void setStage(int stg)
    {
        if (game != null) game.setPlayerStage(this, stage, stg);
        stage = stg;
        if (stg >= 0 && se != null) se.setStage(stg);
    }

    /// <summary>
    /// Waits while a common window is open or asset bundles are still loading. It then fades for t
    /// seconds with damage blocked, warps, ends any attack, cancels a pending delay_nop, points the
    /// camera at the player and returns to the ready update.
    /// </summary>
    IEnumerator warp2(float t, float k)
    {
        while (MonoSingleton<CommonWindow>.GetInstance().GetActive() || AssetbundleLoader2.getInstance().isBusy()) yield return 0;
        GameObject o = new GameObject();
        FadeOutIn f = o.AddComponent<FadeOutIn>();
        f.setTime(t, k);
        // A t of 0 starts from opaque white. Any other t starts from transparent white.
        f.setColor(t == 0 ? Color.white : new Color(1, 1, 1, 0));
        game.Entry(o);

        // 無敵状態
        no_damage = t;

        yield return new WaitForSeconds(t);
        game.warp();
        attack_end(true);
        CancelInvoke("delay_nop");
        acam.startPlayer(gameObject);

        if ( is_cpu )
        update_cpu_ready();
        else
            update_ready();
    }

    public bool warp(float t, float k)
    {
        // CPU players and clients that are not connected never warp.
        if (is_cpu || !ActionRPC.getInstance().Connected ) return false;
        StartCoroutine(warp2(t, k));
        if (isMyPlayer())
        {
            // For the own player, the virtual keypad is locked for the fade and the map and timer
            // tutorial cursors are hidden. Stage -1 is set locally and on other clients, and the
            // meeting-room totals are sent to every client, this one included.
            StartCoroutine(disableVK(t));
            TutorialCursor tutorCsr = TutorialCursor.get();
            if (tutorCsr)
            {
                tutorCsr.Activate(TutorialCursor.ID.Map, false);
                tutorCsr.Activate(TutorialCursor.ID.Timer, false);
            }
            warpRPC();
            rpc.RPC("warpRPC", PhotonTargets.Others);
            rpc.RPC("setMeetingRoomValueRPC", PhotonTargets.All, ViewID, attack_amount, support_count, heal_amount);
            ActionSoundPlayer.get().Play(65);
        }
        // The update stays at nop until warp2 sets the ready update again.
        set_update(update_nop);

        return true;
    }

    [RPC]
    void warpRPC()
    {
        if (start_meeting) return;
        // Stage -1 marks the player as between stages. This is skipped once the meeting room has
        // started.
        if (stage >= 0) setStage(-1);
    }

    IEnumerator disableVK(float t)
    {
        vk_disabled = true;
        yield return new WaitForSeconds(t);
        // A clear during the wait keeps the keypad locked.
        if (cleared != true) vk_disabled = false;
    }

    public void disableMove(bool disable)
    {
        vk_disabled = disable;
    }

    public void clear()
    {
        // Only the own player starts a clear. It locks input and tells every client through
        // clearRPC.
        if (isMyPlayer())
        {
            vk_disabled = true;
            clearRPC();
            rpc.RPC("clearRPC", PhotonTargets.Others);
            acam.clear();
        }
    }

    [RPC]
    public void clearRPC()
    { 
        cleared = true;
        // Every receiving client marks the game as cleared by someone.
        if(game != null) game.AnyoneCleared = true;
    }

    public string a2dGoName
    {
        get
        {
            return act2d.gameObject.name;
        }
    }

    public void startResult()
    {
        if (isMyPlayer())
        {
            startResultRPC();
            rpc.RPC("startResultRPC", PhotonTargets.Others);
        }
    }

    [RPC]
    void startResultRPC()
    {
        if (act2d != null)
        {
            act2d.enterResult(user_id);
        }
    }

    public void startMeeting(Transform meetingRoomTrain, Transform meetingImageTran, 
        ActionSettings.Result.PlayerInfo maxInfo, ActionSettings.Result.PlayerInfo myInfo)
    {
        // start_meeting is set first, so effect and warp RPCs arriving later are ignored. The own
        // player gets input back and sends its level to everyone. A ghost is shown in the fitting
        // pose and then exits. Any other player is only shown in the fitting pose.
        start_meeting = true;
        pstatus.reset();

        act2d.startMeetingRoom(meetingRoomTrain, meetingImageTran, user_id, model.transform.position, maxInfo, myInfo);

        if (isMyPlayer())
        {
            vk_disabled = false;
            int playerLv = Singleton<UserStatus>.GetInstance().playerState.level;
            startMeetingRPC(playerLv);
            rpc.RPC("startMeetingRPC", PhotonTargets.Others, playerLv);
        }
        else if (isGhost())
        {
            model.SetActive(true);
            animPlay(animc.fitting, true);
            exitRPC();
        }
        else
        {
            model.SetActive(true);
            animPlay(animc.fitting, true);
        }
    }

    [RPC]
    void startMeetingRPC(int level)
    {
        // The flag is set on each client that receives the RPC, and isMeeting reads it.
        meeting = true;

        if (game.Meeting)
        {
            animPlay(animc.fitting, true);
            model.SetActive(true);
        }

        if (act2d != null)
        {
            act2d.enterMeetingRoom(level, user_id);
        }
    }

    public void meetingGood()
    {
        // Plays only on this client. No RPC is sent.
        meetingGoodRPC();
    }

    [RPC]
    void meetingGoodRPC()
    {
        // The good reaction fades in and then queues a return to the fitting loop.
        animCrossFade(animc.good, 0.3f);
        animCrossFadeQueued(animc.fitting, true);
    }

    public bool isMeeting()
    {
        return meeting;
    }

    public bool isExited()
    {
        return exited;
    }

    public void initPosition(Vector3 pos, float ang, int stg, bool is_rpc = false)
    {
        setStage(stg);
        // A random offset of 0 to 1 on x and z spreads out players given the same point. Every
        // position field is set to that point, so movement does not move in from the old spot.
        pos += new Vector3(Random.value, 0, Random.value);
        transform.position = move_target = pos_xz = last_pos = target_point = mStartPos = pos;
        pos_y = last_pos.y = pos.y;
        r_y = ang;
        transform.rotation = Quaternion.Euler(0, ang, 0);
        if (acam != null && isMyPlayer()) acam.clearLockon(true);
        // A local CPU loses its nav agent when placed.
        if (isLocalPlayer() && is_cpu && agent != null) { Destroy(agent); agent = null; }
        damaged = false;
        // The update resets only for a living player.
        if (game != null && hp > 0) reset_update_player();
        if (isLocalPlayer() && !is_rpc)
        {
            // Buffered, so players who join later also get the placement. is_rpc stops receivers
            // from sending it on again.
            rpc.RPC("initPositionRPC", PhotonTargets.OthersBuffered, pos, ang, stg, hp, sp);
        }
    }

    [RPC]
    void initPositionRPC(Vector3 pos, float ang, int stg, int _hp, int _sp)
    {
        // HP and SP are applied after placement, replacing the values on the receiving side.
        initPosition(pos, ang, stg, true);
        setHP(_hp, true);
        setSPRPC(_sp, true);
    }

    [RPC]
    void getPositionRPC(PhotonPlayer pl)
    {
        // Answers only the requesting player, using the current position, yaw, stage, HP and SP.
        rpc.RPC("initPositionRPC", pl, transform.position, transform.rotation.eulerAngles.y, stage, hp, sp);
    }

    public bool isMyPlayer()
    {
        return is_myplayer;
    }

    public bool isLocalPlayer()
    {
        // True for objects this client owns in Photon as well as for the own player.
        return isMine() || is_myplayer;
    }

    public bool isValid(int stg = -1)
    {
        // With a stage given, only HP, the start state and a matching stage are checked, and the
        // valid flag is skipped.
        bool valid_flag = hp > 0 && isStarted();
        if (stg >= 0)
        {
            return valid_flag && stg == stage;
        }
        return valid_flag && valid;
    }

    public bool isGhost()
    {
        return is_ghost;
    }

    public bool isPlayer()
    {
        return is_player;
    }

    bool isStarted()
    {
        return started && synch;
    }

    public void endDungeon()
    {
        // Freezes the player in the fitting pose with no update and turns off the virtual keypad
        // if it exists.
        animPlay(animc.fitting, true);
        set_update(update_nop);
        if (vk != null) vk.enabled = false;
    }

    void OnTriggerEnter(Collider c)
    {
    }

    void OnTriggerStay(Collider c)
    {
        int layer = c.gameObject.layer;
        // While touching layer 9 or 17 during a skill, ONLY_TARGET stops skill movement and
        // ROCKON_CANCEL clears the lock-on.
        if (layer == 9 || layer == 17)
        {
            if (attack_skill != null)
            {
                if (attack_skill.move_type == (int)AttackSkillTbl.MoveType.ONLY_TARGET)
                {
                    attack_no_move = true;
                }
                else if (attack_skill.move_type == (int)AttackSkillTbl.MoveType.ROCKON_CANCEL)
                {
                    acam.clearLockon(true);
                }
            }
        }
    }

    void setStatusAllPlayer(StatusUp st, float time, float val, float val2, float range, float angle)
    {
        // Players on the caster's stage get the buff, the caster included if listed. A negative
        // range skips the sector test, and null entries are skipped.
        List<ActionPlayer> players = game.getPlayers(stage);
		for (int i = 0, n = players.Count; i < n; ++i )
		{
			ActionPlayer p = players[i];
			if(p == null) continue;
            if (range < 0 || checkSector(p.transform.position, range, angle))
            {
                p.setStatusUp(st, time, val, val2, PlayerName);
            }
        }
        if (isMyPlayer())
        {
            // support_count rises once per cast, however many players got the buff, and the new
            // totals go to every client.
            ++support_count;
            rpc.RPC("setMeetingRoomValueRPC", PhotonTargets.All, ViewID, attack_amount, support_count, heal_amount);
        }
    }
}
