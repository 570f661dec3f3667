// Stand-ins for plain third-party components (global namespace): bl_MiniMap (UGUI MiniMap, holds its target),
// ProjectorShadowDummy (Fast Shadow Receiver) and ParticleScaler (Particle Scaler). They draw nothing.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class ProjectorShadowDummy : MonoBehaviour { }

public class ParticleScaler : MonoBehaviour { }
