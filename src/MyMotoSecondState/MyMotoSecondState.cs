/*
 * Second layer of the player bike's state machine, running beside the movement states in
 * MyMotoState: it decides when to attack a rival and plays the attack out. Each state keeps a tick
 * phase and a time accumulator. A step fires once the accumulated time reaches m_nTimeMax, and
 * m_nTimeCount then holds that whole accumulated time. Idle stores a rival in the owner's
 * m_TargetMoto and switches through the owner's ChangeToSecond methods. The attack states read
 * that field, hit the rival and return to Idle. Enter writes m_eSecondStatus so other code can see
 * which state is active.
 */
using UnityEngine;
using MyMotoState;
using AiMotoState;

#pragma warning disable 0219
namespace MyMotoSecondState
{
    /// <summary>
    /// 玩家摩托攻击状态
    /// </summary>
    public enum STATUS
    {
        NONE,
        IDLE,
        ATTACK_LEFT,
        ATTACK_RIGHT,
        ATTACK_FORWARD,
        AUTO_ATTACK,
    }

    /// <summary>
    /// Placeholder state: it only records NONE in m_eSecondStatus and does nothing per frame.
    /// </summary>
    public class None : State<MyMoto>
    {
        public None(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.NONE;
        }

        public override void Execute(float nTime)
        {

        }

        public override void Exit()
        {

        }
    }

    public class Idle : State<MyMoto>
    {
        public Idle(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.IDLE;
            // Starts in phase 2, the weapon auto-aim check, with a 10 ms step. Phase 1 holds the
            // side and forward attack checks and runs only when m_nTick is 1.
            m_nTick = 2;
            m_nTime = 0;
            m_nTimeMax = 0.010f;
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0;

                    //断时间拖住慢动作
                    if (m_pOwner.m_Win.m_Scene.m_eStatus == SceneState.STATUS.SLOW)
                        return;

                    // Side attacks are looked for only while riding straight; turning or jumping
                    // skips the step. The cooldown below is skipped too, so it only advances on
                    // steps that pass this check and the slow-motion check.
                    if (m_pOwner.m_eStatus != MyMotoState.STATUS.WALK)
                        return;

                    //冷却时间
                    if (m_pOwner.m_nAttackTime > 0)
                    {
                        // An attack sets m_nAttackTime to 0.001, and each step adds its time.
                        // After about 3.6 s of walking, non-slow steps it reaches 3.6 and drops to
                        // 0, letting the next attack through; zero means ready.
                        m_pOwner.m_nAttackTime = m_pOwner.m_nAttackTime + m_nTimeCount;
                        if (m_pOwner.m_nAttackTime >= 3.6f)
                            m_pOwner.m_nAttackTime = 0;
                    }

                    //冷却时间中
                    if (m_pOwner.m_nAttackTime > 0)
                        return;

                    // Left is checked before right, and right before forward, so when several
                    // rivals qualify the left one wins. m_nDir tells the slow-motion state the
                    // side: 1 for left, -1 for right, 0 for forward.
                    bool bAttack = false;
                    AiMoto targetMoto = m_pOwner.CheckLeftAttack();
                    if (targetMoto != null)
                    {
                        m_pOwner.m_TargetMoto = targetMoto;
                        m_pOwner.m_Win.m_Scene.m_StateSlow.m_nDir = 1;

                        m_pOwner.ChangeToSecondAttackLeft();

                        bAttack = true;
                    }
                    else
                    {
                        targetMoto = m_pOwner.CheckRightAttack();
                        if (targetMoto != null)
                        {
                            m_pOwner.m_TargetMoto = targetMoto;
                            m_pOwner.m_Win.m_Scene.m_StateSlow.m_nDir = -1;

                            m_pOwner.ChangeToSecondAttackRight();

                            bAttack = true;
                        }
                        else
                        {
                            targetMoto = m_pOwner.CheckForwardAttack();
                            if (targetMoto != null)
                            {
                                m_pOwner.m_TargetMoto = targetMoto;
                                m_pOwner.m_Win.m_Scene.m_StateSlow.m_nDir = 0;

                                m_pOwner.ChangeToSecondAttackForward();

                                bAttack = true;
                            }
                        }
                    }
                    if (bAttack)
                    {
                        // The small positive value starts the cooldown counter above. ChangeToSlow
                        // then puts the scene into slow motion, which blocks further checks until
                        // it ends.
                        m_pOwner.m_nAttackTime = 0.001f;

                        m_pOwner.m_Win.m_Scene.ChangeToSlow();
                    }
                }
            }
            else if (m_nTick == 2)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0;

                    //断时间拖住慢动作
                    if (m_pOwner.m_Win.m_Scene.m_eStatus == SceneState.STATUS.SLOW)
                    {
                        m_pOwner.m_Win.m_AimSprite.transform.position = new Vector3(1024, 0, 0);
                        return;
                    }

                    // Aiming works only while walking or steering left or right; in any other
                    // movement state the aim sprite is moved to (1024, 0, 0).
                    if ((m_pOwner.m_eStatus != MyMotoState.STATUS.WALK) && (m_pOwner.m_eStatus != MyMotoState.STATUS.MOVE_LEFT) && (m_pOwner.m_eStatus != MyMotoState.STATUS.MOVE_RIGHT))
                    {
                        //隐藏准心
                        m_pOwner.m_Win.m_AimSprite.transform.position = new Vector3(1024, 0, 0);
                        return;
                    }


                    // m_Weapons is null when no weapon is held, for example after Death clears it,
                    // so the aim sprite is moved off as well.
                    if (m_pOwner.m_Win.m_Scene.m_Weapons == null)
                    {
                        //隐藏准心
                        m_pOwner.m_Win.m_AimSprite.transform.position = new Vector3(1024, 0, 0);
                        return;
                    }

                    // A weapon that exists but is not in the picked-up state returns without
                    // touching the aim sprite, so the sprite stays where it was.
                    if (m_pOwner.m_Win.m_Scene.m_Weapons.m_eStatus != ItemState.STATUS.PICK_WEAPONS)
                        return;

                    // Takes the rival found by the forward check with argument 36. Rivals already
                    // in HIT or RESET are ignored.
                    AiMoto targetMoto = m_pOwner.CheckForwardAttack(36f);
                    if (targetMoto != null)
                    {
                        if (targetMoto.m_eStatus != AiMotoState.STATUS.HIT && targetMoto.m_eStatus != AiMotoState.STATUS.RESET)
                        {
                            m_pOwner.m_Win.m_Scene.m_MyMoto.m_TargetMoto = targetMoto;
                            m_pOwner.ChangeToSecondAutoAttack();

                            // Setting the phase to -1 stops both phases, so this Idle instance
                            // checks nothing more until Enter runs again.
                            m_nTick = -1;
                        }
                    }
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Plays out a left attack on m_TargetMoto: wait 0.3 s, call ChangeToHit on the rival once,
    /// wait 1 s, then return to the second Idle. For example, the hit lands 0.3 s after entry and
    /// control returns at about 1.3 s.
    /// </summary>
    public class AttackLeft : State<MyMoto>
    {
        public AttackLeft(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.ATTACK_LEFT;
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.3f;
        }

        public override void Execute(float nTime)
        {

            // Runs every frame, before the phase logic, so the camera keeps tracking for the whole
            // attack.
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                // With no target set, the state stays in phase 2 and retries each frame. The hit
                // is sent only once, because the phase then moves to 3.
                if (m_pOwner.m_TargetMoto != null)
                {
                    m_pOwner.m_TargetMoto.ChangeToHit();

                    m_nTick = 3;
                    m_nTime = 0;
                    m_nTimeMax = 1f;
                }
            }
            else if (m_nTick == 3)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.ChangeToSecondIdle();

                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Same phases and timings as AttackLeft, with a log line on entry.
    /// </summary>
    public class AttackRight : State<MyMoto>
    {
        public AttackRight(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.ATTACK_RIGHT;
            Debug.Log("moto second state 进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.3f;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
            
            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                if (m_pOwner.m_TargetMoto != null)
                {
                    m_pOwner.m_TargetMoto.ChangeToHit();

                    m_nTick = 3;
                    m_nTime = 0;
                    m_nTimeMax = 1f;
                }
            }
            else if (m_nTick == 3)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.ChangeToSecondIdle();

                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Same phases and timings as AttackLeft, used for a rival straight ahead.
    /// </summary>
    public class AttackForward : State<MyMoto>
    {
        public AttackForward(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.ATTACK_FORWARD;
            Debug.Log("moto second state 进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.3f;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                if (m_pOwner.m_TargetMoto != null)
                {
                    m_pOwner.m_TargetMoto.ChangeToHit();

                    m_nTick = 3;
                    m_nTime = 0;
                    m_nTimeMax = 1f;
                }
            }
            else if (m_nTick == 3)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.ChangeToSecondIdle();

                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }

    }

    /// <summary>
    /// Throw that Idle starts when auto-aim finds a target. On entry it plays the attack sound,
    /// tells the scene's weapon to throw and deactivates the aim sprite.
    /// </summary>
    public class AutoAttack : State<MyMoto>
    {
        public AutoAttack(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            SoundManger.playOneShot(Comm.SOUND_ATTACK, 1f);

            m_pOwner.m_eSecondStatus = STATUS.AUTO_ATTACK;
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.6f;

            // m_Weapons is not null-checked here; Idle only switches to this state after finding
            // it non-null and in the picked-up state.
            m_pOwner.m_Win.m_Scene.m_Weapons.ChangeToThrowWeapons();

            m_pOwner.m_Win.m_AimSprite.gameObject.SetActive(false);
        }

        public override void Execute(float nTime)
        {
            
            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    // After 0.6 s the phase becomes -1 and Execute does nothing more; this state
                    // makes no switch back to Idle itself.
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }

    }
}
