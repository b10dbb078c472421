/*
 * Runs a timed colour pulse on a renderer's material. ActFlash sets how many flashes to run and
 * restarts the clock. Core, called each frame, advances the clock by Time.deltaTime, drops the
 * cycles that have finished and writes the current colour through Apply. When the count reaches
 * zero, Reset writes the origin colour back, so the material ends with the colour it started from.
 */
using System;

namespace ZG
{
    /// <summary>
    /// Flashes a renderer's colour: from the origin colour up to the flash colour over upTime, held
    /// for holdTime, back down over downTime, as many times as asked.
    /// </summary>
    [Serializable]
    public class Flasher
    {
        /// <summary>The main colour's property name.</summary>
        [NonSerialized] public static string MAINCOLOR = "_Color";

        private readonly Material _material;
        private readonly Color _flashColor;
        private readonly Color _originColor;
        private readonly float _upTime;
        private readonly float _holdTime;
        private readonly float _downTime;
        private readonly string _colorName;
        private int _timesLeft;
        private float _time;

        public Flasher(Renderer renderer, Color flashColor, float upTime, float holdTime, float downTime, string colorName)
            : this(renderer, flashColor, upTime, holdTime, downTime, colorName, renderer.material.GetColor(colorName))
        {
        }

        public Flasher(Renderer renderer, Color flashColor, float upTime, float holdTime, float downTime, string colorName, Color originColor)
        {
            _material = renderer.material;
            _flashColor = flashColor;
            _upTime = upTime;
            _holdTime = holdTime;
            _downTime = downTime;
            _colorName = colorName;
            _originColor = originColor;
        }

        public virtual bool IsActing()
        {
            return _timesLeft > 0;
        }

        public virtual void ActFlash(int times)
        {
            _timesLeft = times;
            _time = 0;
            Apply();
        }

        public virtual void Core()
        {
            if (_timesLeft <= 0)
            {
                return;
            }
            _time += Time.deltaTime;
            float cycle = _upTime + _holdTime + _downTime;
            // One long frame can finish several cycles at once, and the time left over carries
            // into the next cycle; for example, with a cycle of 0.3, _time at 0.7 and three
            // flashes left, the loop leaves _time at 0.1 and one flash left.
            while (_timesLeft > 0 && _time >= cycle)
            {
                _time -= cycle;
                _timesLeft--;
            }
            if (_timesLeft == 0)
            {
                Reset();
                return;
            }
            Apply();
        }

        public virtual void Reset()
        {
            _timesLeft = 0;
            _material.SetColor(_colorName, _originColor);
        }

        private void Apply()
        {
            float t = _time;
            // The elapsed time picks the phase: rising, held or falling. Lerp's clamp keeps the
            // fall from passing the origin colour.
            Color c = t < _upTime ? Color.Lerp(_originColor, _flashColor, t / _upTime)
                : t < _upTime + _holdTime ? _flashColor
                : Color.Lerp(_flashColor, _originColor, (t - _upTime - _holdTime) / _downTime);
            _material.SetColor(_colorName, c);
        }
    }
}
