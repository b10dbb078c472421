/*
 * Shows the halt effect on one player: an animated particle object with two fading parts and a
 * sound, created once from resources and kept positioned just in front of the player. Act starts
 * the animation, fades and sound; Stop resets and hides them by shrinking to zero scale; Core must
 * run each frame to advance the fades, pause or resume the sound with the level's pause state, and
 * follow the player. Destory frees both created objects.
 */
using UnityEngine;
using System;
using ZG;

namespace ZG {
[Serializable]
public class HaltParticle
{
    Transform _playerTransform;
    Transform _haltTransform;
    Animation _haltAnimation;
    float _haltScale;

    protected Flasher _fade1Flasher;
    protected Flasher _fade2Flasher;

    /// <summary>
    /// No initializer, so the fade-in time is 0.
    /// </summary>
    [NonSerialized] public static float HALT_FLASH_UP_TIME;
    /// <summary>
    /// The fade goes from opaque white to the same white at alpha 0.
    /// </summary>
    [NonSerialized] public static Color HALT_FLASH_COLOR = new Color (1f, 1f, 1f, 1f);
    [NonSerialized] public static Color HALT_FLASH_ORIGIN_COLOR = new Color (1f, 1f, 1f, 0f);
    [NonSerialized] public static float HALT_FLASH_DOWN_TIME = 0.52f;
    [NonSerialized] public static int HALT_FLASH_TIMES = 1;

    string _animationName;
    bool _isAct;

    protected AudioSource _haltSound;

    public HaltParticle (Transform playerTransform)
    {
        _haltScale = 0.8f;
        _animationName = "HaltEffectAni";
        _playerTransform = playerTransform;
        // Each instance creates its own effect object, which stays until Destory.
        _haltTransform = (GameObject.Instantiate (Resources.Load ("Effect/Particle/HaltEffect")) as GameObject).transform;
        _haltAnimation = _haltTransform.GetComponent (typeof(Animation)) as Animation;
        // Offset by -1 on z from the player; Core repeats this each frame.
        _haltTransform.position = _playerTransform.position + new Vector3 (0, 0, -1);
        // The hold argument is chosen so that it plus HALT_FLASH_DOWN_TIME equals
        // NPCData.HALT_FREEZE_TIME.
        _fade1Flasher = new Flasher ((_haltTransform.Find ("P001").GetComponentInChildren (typeof(Renderer)) as Renderer), HALT_FLASH_COLOR, HALT_FLASH_UP_TIME, NPCData.HALT_FREEZE_TIME - HALT_FLASH_DOWN_TIME, HALT_FLASH_DOWN_TIME, Flasher.MAINCOLOR, HALT_FLASH_ORIGIN_COLOR);
        _fade2Flasher = new Flasher ((_haltTransform.Find ("P002").GetComponentInChildren (typeof(Renderer)) as Renderer), HALT_FLASH_COLOR, HALT_FLASH_UP_TIME, NPCData.HALT_FREEZE_TIME - HALT_FLASH_DOWN_TIME, HALT_FLASH_DOWN_TIME, Flasher.MAINCOLOR, HALT_FLASH_ORIGIN_COLOR);

        MeshRenderer mr = _haltTransform.Find ("P002").GetComponentInChildren (typeof(MeshRenderer)) as MeshRenderer;
        // Reading mr.material gives this renderer its own material copy, so the shader change
        // affects only this effect's P002 part.
        mr.material.shader = Shader.Find ("lanraRa/Both Side Vertex Lit With Color Effect For Platform Object");

        // The sound gets its own created object, which Destory removes.
        _haltSound = (GameObject.Instantiate ((Resources.Load (AudioData.HALT_EFFECT_SOUND_RESOURCE_PATH) as GameObject)).GetComponent (typeof(AudioSource))) as AudioSource;
        _haltSound.loop = false;
        _isAct = false;
    }

    public virtual void Act ()
    {
        // Act sets the scale to 0.8, and Stop sets it to zero to hide the effect.
        _haltTransform.localScale = Vector3.one * _haltScale;
        _haltAnimation.Play (_animationName);
        _fade1Flasher.ActFlash (HALT_FLASH_TIMES);
        _fade2Flasher.ActFlash (HALT_FLASH_TIMES);

        if (!AudioGeneralLogic.IsSoundMute ()) {
            // Rewinds so each Act plays the sound from the start; when muted it is not started.
            _haltSound.time = 0;
            _haltSound.Play ();
        }

        _isAct = true;
    }

    public virtual void Stop ()
    {
        _fade1Flasher.Reset ();
        _fade2Flasher.Reset ();
        _haltAnimation.Stop ();
        _haltTransform.localScale = Vector3.zero;
        _isAct = false;
    }

    public virtual void Core ()
    {
        // While the level is paused the sound is paused, and its time keeps its place.
        if (MonoBasicLevel.levelManager.IsPause ()) {
            if (_haltSound.isPlaying) {
                _haltSound.Pause ();
            }
        } else {
            // A non-zero time marks a sound that was started and paused, so it resumes after the
            // pause unless sound is now muted.
            if (_haltSound.time != 0) {
                if (!AudioGeneralLogic.IsSoundMute ()) {
                    if (!_haltSound.isPlaying) {
                        _haltSound.Play ();
                    }
                }
            }
        }
        // Only the first flasher's state is checked; both were started together in Act.
        if (_fade1Flasher.IsActing ()) {
            _fade1Flasher.Core ();
            _fade2Flasher.Core ();
        }
        if (_haltTransform != null) {
            // Keeps following the player even while stopped, at zero scale.
            _haltTransform.position = _playerTransform.position + new Vector3 (0, 0, -1);
        }
    }

    public virtual void Destory ()
    {
        // Destroys both created objects; this instance must not be used afterwards.
        GameObject.Destroy (_haltTransform.gameObject);
        GameObject.Destroy (_haltSound.gameObject);
    }
}
}
