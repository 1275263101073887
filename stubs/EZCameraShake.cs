// Stand-in for EZCameraShake, a camera effect: a plain stand-in, as nothing is drawn.
namespace EZCameraShake;

public class CameraShaker
{
    public static CameraShaker Instance { get; } = new CameraShaker();

    public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) { }
}
