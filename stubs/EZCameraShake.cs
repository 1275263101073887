// Stand-in for EZCameraShake, a camera effect: a plain stand-in that only counts the shakes.
namespace EZCameraShake;

public class CameraShaker
{
    public static CameraShaker Instance { get; } = new CameraShaker();
    public int shakes;

    public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) => shakes++;
}
