using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// An enemy of the level. It walks to the nearest target that NPCs can attack (a player or a
    /// defend target) and attacks it on a cooldown; hits push it back and may slow it; when its HP is
    /// gone it shows its die face for a while, counts as a kill and is removed. In a two-player level
    /// only the host's NPCs think (GetIsLocal).
    /// </summary>
    [Serializable]
    public class BaseNPC : ICollision
    {
        /// <summary>The share of each hit that the NPC takes (elites change it).</summary>
        public float NAGTIVE_EFFECT_RATIO = 1.0f;
        /// <summary>The share of each push back that moves the NPC (elites change it).</summary>
        public float HARD_SKIN_RETREAT_RATIO = 1.0f;
        /// <summary>The factor on the NPC's attack (elites change it).</summary>
        public float ATTACK_RATIO = 1.0f;

        private readonly int _typeID;
        private readonly int _typeIndex;
        private readonly int _runtimeID;
        private readonly bool _isLocal;
        private readonly GameObject _view;
        private readonly Transform _transform;
        private readonly XPer _hp;
        private readonly CharacterFaceManager _faceManager;
        private INPCAttackable _target;
        private bool _isDying;
        private bool _isDead;
        private float _dieTimeLeft;
        private float _attackCDLeft;
        private float _flapLeftTime;
        private float _slowRatio = 1.0f;
        private float _slowTimeLeft;
        private BaseElite _elite;

        public BaseNPC(int typeID, int runtimeID, Vector3 bornPos, bool isLocal)
        {
            _typeID = typeID;
            _typeIndex = NPCData.TypeIndex(typeID);
            _runtimeID = runtimeID;
            _isLocal = isLocal;
            _view = (GameObject)Object.Instantiate(Resources.Load(NPCData.RESOURCE_PATH));
            _transform = _view.transform;
            _hp = new XPer(NPCData.HP[_typeIndex]);
            Mesh face = ((MeshFilter)_transform.Find("Face").GetComponent(typeof(MeshFilter))).mesh;
            var normal = new BaseCharacterFace(0, 0, 0f, NormalFaceUVList(typeID), 0, null, null);
            _faceManager = new CharacterFaceManager(new BaseCharacterFace[] { normal, new NPCFlapFace(typeID), new NPCHitFace(typeID), new NPCDieFace(typeID) }, 0, face);
            _flapLeftTime = Random.value * NPCData.FLAP_CYCLE;
            SetPosition(bornPos);
        }

        private static Vector2[] NormalFaceUVList(int typeID)
        {
            Vector2[][] lists =
            {
                NPC_01_Data.NPC_NORMAL_FACE_UV_LIST, NPC_10_Data.NPC_NORMAL_FACE_UV_LIST, NPC_20_Data.NPC_NORMAL_FACE_UV_LIST,
                NPC_30_Data.NPC_NORMAL_FACE_UV_LIST, NPC_40_Data.NPC_NORMAL_FACE_UV_LIST, NPC_50_Data.NPC_NORMAL_FACE_UV_LIST,
                NPC_60_Data.NPC_NORMAL_FACE_UV_LIST, NPC_70_Data.NPC_NORMAL_FACE_UV_LIST,
            };
            return lists[NPCData.TypeIndex(typeID)];
        }

        /// <summary>Makes the NPC an elite: the elite starts at once and acts each frame while the NPC lives.</summary>
        public virtual void SetElite(BaseElite elite)
        {
            _elite = elite;
            elite.Start();
        }

        public virtual int GetTypeID()
        {
            return _typeID;
        }

        public virtual int GetRuntimeID()
        {
            return _runtimeID;
        }

        public virtual bool GetIsLocal()
        {
            return _isLocal;
        }

        public virtual bool IsDying()
        {
            return _isDying;
        }

        /// <summary>Gone from the level: its die face has been shown.</summary>
        public virtual bool IsDead()
        {
            return _isDead;
        }

        public virtual Vector3 GetPosition()
        {
            return _transform.position;
        }

        public virtual int GetCollisionRadius()
        {
            return NPCData.COLLISION_RADIUS;
        }

        public virtual float GetSpeed()
        {
            return NPCData.SPEED[_typeIndex] * _slowRatio;
        }

        /// <summary>The NPC moves at speedRatio of its speed for time seconds; a new slow replaces the old.</summary>
        public virtual void AddSlowBuff(float speedRatio, float time)
        {
            _slowRatio = speedRatio;
            _slowTimeLeft = time;
        }

        /// <summary>
        /// Takes damage (times NAGTIVE_EFFECT_RATIO), is pushed retreatDistance along retreatRadian
        /// (times HARD_SKIN_RETREAT_RATIO) and shows its hit face; at no HP it starts dying and the
        /// attacker gets the kill.
        /// </summary>
        public virtual void BeHit(bool isFromLeft, float damage, int retreatDistance, float retreatRadian, BasicPlayer attacker)
        {
            if (_isDying)
            {
                return;
            }
            if (!_isLocal && damage < float.MaxValue)
            {
                // A host NPC: the blow goes to the host, which tells back how it ends.
                MonoBasicLevel.levelManager.GetMainLevelView().RPC("NPCHit", RPCMode.Server, _runtimeID, isFromLeft, damage, retreatDistance, retreatRadian);
                _faceManager.PlayFace(CharacterFaceData.NPC_HIT_FACE_ID);
                return;
            }
            _hp.DecreaseValueSafe(damage * NAGTIVE_EFFECT_RATIO);
            float push = retreatDistance * HARD_SKIN_RETREAT_RATIO;
            Vector3 p = GetPosition();
            SetPosition(new Vector3(p.x + push * Mathf.Cos(retreatRadian), 0, p.z + push * Mathf.Sin(retreatRadian)));
            if (_hp.IsEmpty())
            {
                _isDying = true;
                _dieTimeLeft = NPCData.DIE_TIME;
                _faceManager.PlayFace(CharacterFaceData.NPC_DIE_FACE_ID);
                BasicPlayer.PlaySound(AudioData.NPC_DIE_SOUND_RESOURCE_PATH);
                MonoBasicLevel.levelManager.OnNPCDying(this, attacker);
            }
            else
            {
                _faceManager.PlayFace(CharacterFaceData.NPC_HIT_FACE_ID);
            }
        }

        public virtual void Core()
        {
            if (_isDead)
            {
                return;
            }
            _faceManager.Core();
            if (_isDying)
            {
                _dieTimeLeft -= Time.deltaTime;
                if (_dieTimeLeft <= 0)
                {
                    Destroy();
                }
                return;
            }
            _elite?.Core();
            _flapLeftTime -= Time.deltaTime;
            if (_flapLeftTime <= 0)
            {
                _flapLeftTime = NPCData.FLAP_CYCLE;
                _faceManager.PlayFace(CharacterFaceData.NPC_FLAP_FACE_ID);
            }
            if (_slowTimeLeft > 0)
            {
                _slowTimeLeft -= Time.deltaTime;
                if (_slowTimeLeft <= 0)
                {
                    _slowRatio = 1.0f;
                }
            }
            if (_isLocal)
            {
                Think();
            }
        }

        /// <summary>Walks to the nearest available target and attacks it once within reach.</summary>
        private void Think()
        {
            _attackCDLeft -= Time.deltaTime;
            INPCAttackable target = null;
            float best = float.MaxValue;
            foreach (INPCAttackable t in MonoBasicLevel.levelManager.GetAttackableList())
            {
                float d = Distance(t.GetPosition());
                if (t.IsAvaiable() && d < best)
                {
                    best = d;
                    target = t;
                }
            }
            if (target != _target)
            {
                _target?.RemoveAttackNPC(this);
                target?.AddAttackNPC(this);
                _target = target;
            }
            if (target == null)
            {
                return;
            }
            float reach = target.GetAttackCollisionRadius() + GetCollisionRadius() + NPCData.ATTACK_RANGE;
            if (best > reach)
            {
                Vector3 p = GetPosition(), t = target.GetPosition();
                float step = Mathf.Min(GetSpeed() * Time.deltaTime, best - reach);
                SetPosition(new Vector3(p.x + (t.x - p.x) / best * step, 0, p.z + (t.z - p.z) / best * step));
                // Within reach once the step covered the gap, whatever the rounding of the new position.
                best -= step;
            }
            if (best <= reach && _attackCDLeft <= 0)
            {
                _attackCDLeft = NPCData.ATTACK_CD;
                target.BeAttack(NPCData.ATTACK[_typeIndex] * ATTACK_RATIO);
            }
        }

        private float Distance(Vector3 to)
        {
            Vector3 p = GetPosition();
            return Vector2.Distance(new Vector2(p.x, p.z), new Vector2(to.x, to.z));
        }

        /// <summary>Where the host says its NPC is.</summary>
        public virtual void SetRemoteState(float x, float z)
        {
            SetPosition(new Vector3(x, 0, z));
        }

        /// <summary>On the ground: y follows from the depth z.</summary>
        private void SetPosition(Vector3 p)
        {
            _transform.position = new Vector3(p.x, p.z * LevelConstants.Z_Y_RATIO, p.z);
        }

        public virtual void Destroy()
        {
            _isDead = true;
            _elite?.Destroy();
            _target?.RemoveAttackNPC(this);
            Object.Destroy(_view);
        }
    }
}
