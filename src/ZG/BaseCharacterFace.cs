using System;

namespace ZG
{
    /// <summary>
    /// One face of a character, shown on the face quad's mesh. The UV list holds frames of 4 UVs in
    /// the quad's vertex order. Play shows frame faceUVID; each Core then shows frame
    /// sequenceID[i] during sequenceTime[i] seconds, the sequence starting over when it ends. A face
    /// with a time above 0 stops once that much time has passed in Core; one with a time of 0 or
    /// less (a default face) plays until it is stopped.
    /// </summary>
    [Serializable]
    public class BaseCharacterFace
    {
        private int _faceID;
        private int _facePriority;
        private float _time;
        private Vector2[] _uvList;
        private int _faceUVID;
        private float[] _sequenceTime;
        private int[] _sequenceID;
        private Mesh _mesh;
        private bool _isPlaying;
        private float _playedTime;
        private int _frame;

        public BaseCharacterFace(int faceID, int facePriority, float time, Vector2[] uvList, int faceUVID, float[] sequenceTime, int[] sequenceID)
        {
            _faceID = faceID;
            _facePriority = facePriority;
            _time = time;
            _uvList = uvList;
            _faceUVID = faceUVID;
            _sequenceTime = sequenceTime;
            _sequenceID = sequenceID;
        }

        public int GetFaceID()
        {
            return _faceID;
        }

        public int GetFacePriority()
        {
            return _facePriority;
        }

        public bool IsPlaying()
        {
            return _isPlaying;
        }

        public virtual void Play(Mesh mesh)
        {
            _mesh = mesh;
            _isPlaying = true;
            _playedTime = 0f;
            ShowFrame(_faceUVID);
        }

        public virtual void Stop()
        {
            _isPlaying = false;
        }

        public virtual void Core()
        {
            _playedTime += Time.deltaTime;
            if (_time > 0f && _playedTime >= _time)
            {
                Stop();
                return;
            }
            float total = 0f;
            for (int i = 0; _sequenceTime != null && i < _sequenceTime.Length; i++)
            {
                total += _sequenceTime[i];
            }
            if (total <= 0f)
            {
                return;
            }
            float t = _playedTime % total;
            int step = 0;
            while (step < _sequenceTime.Length - 1 && t >= _sequenceTime[step])
            {
                t -= _sequenceTime[step];
                step++;
            }
            if (_sequenceID[step] != _frame)
            {
                ShowFrame(_sequenceID[step]);
            }
        }

        // Writes the 4 UVs of one frame over the first 4 UVs of the mesh.
        private void ShowFrame(int frame)
        {
            _frame = frame;
            Vector2[] uv = _mesh.uv;
            Array.Copy(_uvList, frame * 4, uv, 0, 4);
            _mesh.uv = uv;
        }
    }
}
