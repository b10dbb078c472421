/*
 * Tracks a float value clamped between 0 and a maximum, starting full, and changed either by an
 * absolute amount or by a fraction of the maximum.
 */
using System;

namespace ZG
{
    [Serializable]
    public class XPer
    {
        private float _maxValue;
        private float _currentValue;
        
        public XPer(float maxValue)
        {
            _maxValue = maxValue;
            _currentValue = _maxValue;
        }
        
        public virtual float GetNormalizedValue()
        {
            // For example, 30 of 120 gives 0.25; a maximum of 0 makes this a float division by
            // zero.
            return _currentValue / _maxValue;
        }

        public virtual float GetValue()
        {
            return _currentValue;
        }

        public virtual float GetMaxValue()
        {
            return _maxValue;
        }
        
        public virtual void DecreaseValueSafe(float dValue)
        {
            _currentValue -= dValue;
            if (_currentValue < 0) _currentValue = 0;
        }

        public virtual void IncreaseValueSafe(float dValue)
        {
            _currentValue += dValue;
            if (_currentValue > _maxValue) _currentValue = _maxValue;
        }

        public virtual void DecreaseRatioSafe(float dRatio)
        {
            // The ratio is taken of the maximum, not of the current value: with a maximum of 200,
            // a ratio of 0.1 removes 20.
            _currentValue -= dRatio * _maxValue;
            if (_currentValue < 0) _currentValue = 0;
        }

        public virtual void IncreaseRatioSafe(float dRatio)
        {
            _currentValue += dRatio * _maxValue;
            if (_currentValue > _maxValue) _currentValue = _maxValue;
        }

        public virtual bool IsFull()
        {
            // Exact float comparison works here because clamping stores the bound values
            // themselves.
            return _maxValue == _currentValue;
        }

        public virtual bool IsEmpty()
        {
            return 0 == _currentValue;
        }

        public virtual void SetValue(float value)
        {
            // Only values above the maximum are rejected; no lower bound is checked here.
            if (value > _maxValue)
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            _currentValue = value;
        }

        public virtual void ResetMaxValue(float maxValue)
        {
            // Lowering the maximum pulls the current value down with it, so 80 with a new maximum
            // of 50 becomes 50. Raising the maximum leaves 80 unchanged, so the value is no longer
            // full.
            if (_currentValue > maxValue) _currentValue = maxValue;
            _maxValue = maxValue;
        }
    }    
}
