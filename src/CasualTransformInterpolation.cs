/*
 * Buffers timestamped position and rotation samples read from the Photon stream and replays them
 * about 0.4 seconds behind network time. OnPhotonSerializeView pushes each sample it reads to the
 * front of a fixed 20-slot array, so index 0 holds the newest. Interpolate walks from newest to
 * oldest, blends the two samples around the delayed time, and writes the result to the transform
 * held by the passed AttAcessor.
 */
using UnityEngine;


public struct NetworkPosition
{
        public double Ts
        {
                get { return m_ts; }
                set { m_ts = value; }
        }
        public double CreationTime
        {
                get { return m_creationTime; }
                set { m_creationTime = value; }
        }
        public Vector3 Pos
        {
                get { return m_pos; }
                set { m_pos = value; }
        }
        public Quaternion Rot
        {
                get { return m_rot; }
                set { m_rot = value; }
        }
        private double m_ts;
        private double m_creationTime;
        private Vector3 m_pos;
        private Quaternion m_rot;
}
public class AttAcessor
{
        public Transform m_t;
}
public class CasualTransformInterpolator : IPhotonSerializationReceiver

{
        private const float InterpolationBackTime = 0.4f;
        private const double MaxTransformError = 0.7;

        private NetworkPosition[] m_positions = new NetworkPosition[20];
        private int m_count;

        public void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info )
        {
                if (stream.isReading)
                {
                        // Shifts every sample one slot older, so the oldest falls off the end
                        // before the new sample takes slot 0.
                        for (int i = m_positions.Length - 1; i >= 1; i--)
                        {
                                m_positions[i] = m_positions[i - 1];
                        }
                        NetworkPosition state = new NetworkPosition();
                        {
                                state.CreationTime = PhotonNetwork.time;
                                state.Pos = (Vector3)stream.ReceiveNext();
                                state.Rot = (Quaternion)stream.ReceiveNext();
                                state.Ts = info.timestamp;
                        }
                        m_positions[0] = state;
                        // Grows with each reading up to the array length and limits how far
                        // Interpolate searches.
                        m_count = Mathf.Min(m_count + 1, m_positions.Length);
                }
        }
        public void Interpolate(AttAcessor _for)
        {
                double interpolationBackTime = PhotonNetwork.time - InterpolationBackTime;
                if (m_positions[0].Ts > interpolationBackTime)
                {

                        float lerp = 0;
                        for (int i = 0; i < m_count; i++)
                        {
                                NetworkPosition PosTo = m_positions[i];
                                // Stops at the first sample at or before the delayed time, or at
                                // the oldest stored one if none is that old.
                                if (PosTo.Ts <= interpolationBackTime || i == m_count - 1)
                                {
                                        // This is the next newer sample. For i = 0 it is the same
                                        // sample, so timeDiff is 0 and lerp stays 0.
                                        NetworkPosition PosFrom = m_positions[Mathf.Max(i - 1, 0)];
                                        double timeDiff = PosFrom.Ts - PosTo.Ts;

                                        if (timeDiff > 0.0001)
                                                lerp = ((float)((interpolationBackTime - PosTo.Ts) / timeDiff));

                                        _for.m_t.position = Vector3.Lerp(PosTo.Pos, PosFrom.Pos, lerp);
                                        _for.m_t.rotation = Quaternion.Slerp(PosTo.Rot, PosFrom.Rot, lerp);
                                        return;
                                }
                        }
                }
                else
                {
                        NetworkPosition tpos = m_positions[0];
                        float diff = (float)(interpolationBackTime - tpos.Ts);
                        // The newest sample is older than the delayed time, so the transform snaps
                        // to it only while the lag is under 0.7 seconds and otherwise stays where
                        // it is.
                        if (diff < MaxTransformError)
                        {
                                _for.m_t.position = tpos.Pos;
                                _for.m_t.rotation = tpos.Rot;
                        }
                }
        }
}
