/*
 * Home weather: StartRain picks the weather for this visit (rain, snow or clear) and shows its
 * effect (ParticleHolder) above the hero as the camera sees it, hung on the camera so it stays in
 * view while the camera follows the hero. StopRain removes it.
 */
using UnityEngine;

/// <summary>
/// 主城天气(雨、雪)
/// </summary>
public class RainOrSnow : SingletonObject<RainOrSnow>
{
    // 雨、雪特效ID
    private const uint RAIN_PARTICLE_ID = 70000110;
    private const uint SNOW_PARTICLE_ID = 70000111;
    // 特效在主角头顶的高度
    private const float EFFECT_HEIGHT = 6f;

    private eWeatherType m_weather = eWeatherType.NONE;
    private CObject m_effectObj;
    private Transform m_target;
    private Transform m_camera;

    public RainOrSnow()
    {
    }

    public void StartRain(Transform target, Transform camera)
    {
        StopRain();
        m_target = target;
        m_camera = camera;
        int random = UnityEngine.Random.Range(0, 3);
        if (random == 0)
        {
            m_weather = eWeatherType.RAIN;
        }
        else if (random == 1)
        {
            m_weather = eWeatherType.SNOW;
        }
        else
        {
            m_weather = eWeatherType.NONE;
            return;
        }

        ParticleContent content = HolderManager.m_ParticleHolder.GetStaticInfo(m_weather == eWeatherType.RAIN ? RAIN_PARTICLE_ID : SNOW_PARTICLE_ID);
        if (content == null || string.IsNullOrEmpty(content.Path) || m_camera == null)
        {
            return;
        }
        m_effectObj = new CObject(content.Path, eObjectType.Particle, LoadEffectCompleted);
        m_effectObj.Name = "RainOrSnow";
        m_effectObj.LoadObject();
    }

    private void LoadEffectCompleted(GameObject o, params object[] args)
    {
        if (o == null || m_camera == null)
        {
            return;
        }
        Vector3 above = (m_target != null ? m_target.position : m_camera.position) + Vector3.up * EFFECT_HEIGHT;
        o.transform.parent = m_camera;
        o.transform.localPosition = m_camera.InverseTransformPoint(above);
        o.transform.rotation = Quaternion.identity;
        o.SetActive(true);
    }

    public void StopRain()
    {
        if (m_effectObj != null)
        {
            m_effectObj.DestroyGameObject(eObjectDestroyType.Memory);
            m_effectObj = null;
        }
        m_weather = eWeatherType.NONE;
    }
}
