// Stand-in for the camera image effects of Unity's Standard Assets and for Easyflow's motion blur. The host renders
// nothing, so each effect is a component that is only switched on or off.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour { }
public class AntialiasingAsPostEffect : PostEffectsBase { }
public class SunShafts : PostEffectsBase { }
public class ContrastStretchEffect : MonoBehaviour { }
public class Vignetting : PostEffectsBase { }
public class Tonemapping : PostEffectsBase { }
public class BloomAndLensFlares : PostEffectsBase { }
public class DepthOfFieldScatter : PostEffectsBase { }
public class Easyflow : MonoBehaviour { }
public class EasyflowPostProcess : MonoBehaviour { }
public class BlurEffect : MonoBehaviour { }
public class DepthOfField34 : PostEffectsBase { public Transform objectFocus; }
