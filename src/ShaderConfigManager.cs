/// <summary>
/// 游戏自行配置类
/// </summary>

using UnityEngine;

/// <summary>
/// Holds a fixed list of shader asset paths and, when LoadShader is called, requests each one
/// through LoadHelp.LoadObject. The one shared instance is reached through SingletonObject.
/// </summary>
public class ShaderConfigManager : SingletonObject<ShaderConfigManager>
{
	/// <summary>
	/// Resource paths of model shaders under resources/npc and effect shaders under
	/// resources/effect. LoadShader requests them in this order, so a shader that must be preloaded
	/// at startup is added by appending its path here.
	/// </summary>
	private readonly string[] shaderAry = new string[]{
		"resources/npc/shader/mymobile_vertexlit.model.shader",
		"resources/npc/shader/mymobile_multiply_vert_forward.model.shader",
		"resources/npc/shader/mymobile_particle_particleblend.model.shader",
		"resources/npc/shader/mymobile_uv_sine_add.model.shader",
		"resources/npc/shader/mymobile_diffuse.model.shader",
		"resources/npc/shader/mymobile_particle_particleadd.model.shader",
		"resources/npc/shader/mymobile_particle_particleadd_diff_singleface.model.shader",
		"resources/npc/shader/mymobile_particle_particleblend_singleface.model.shader",
		"resources/npc/shader/bf_spec_illumlight_bump.model.shader",
		"resources/npc/shader/mymobile_transparent_verlit_nofog.model.shader",
		"resources/effect/shader/mymobile_particle_particleblend.effect.shader",
		"resources/effect/shader/mymobile_particle_particleadd.effect.shader",
		"resources/effect/shader/mymobile_uv_sine_blend.effect.shader",
		"resources/effect/shader/mymobile_uv_sine_add.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend_down.effect.shader",
		"resources/effect/shader/mymobile_particle_particleadd_diff.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend.effect.shader",
		"resources/effect/shader/mymobile_diffuse.effect.shader",
		"resources/effect/shader/mymobile_dissolve_add.effect.shader",
		"resources/effect/shader/mymobile_particle_particleblend_singleface.effect.shader",
		"resources/effect/shader/mymobile_texture_diffuseblend_uv.effect.shader",
		"resources/effect/shader/mymobile_particles_addnomask.effect.shader",
		"resources/effect/shader/mymobile_stroning_cut_blend_uv.effect.shader",
		"resources/effect/shader/mymobile_screen_ui.effect.shader",
		"resources/effect/shader/mymobile-particle-add.effect.shader",
		"resources/effect/shader/mymobile_transparent_vertexdf.effect.shader",
		"resources/effect/shader/mymobile_particle_particleadd_diff_singleface.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend(depth)_3041.effect.shader",
		"resources/effect/shader/mymobile_vertexlit.effect.shader",
		"resources/effect/shader/mymobile_rain.effect.shader",
		"resources/effect/shader/mymobile_dissolve_blend(depth).effect.shader",
		"resources/effect/shader/mymobile_snow.effect.shader",
		"resources/effect/shader/mymobile_screen_full.effect.shader",
		"resources/effect/shader/mymobile_diffuse_dface.effect.shader"
	};

	/// <summary>
	/// Passes every path to LoadHelp.LoadObject in array order with ThreadPriority.High and returns
	/// nothing to the caller.
	/// </summary>
	public void LoadShader() 
	{
		foreach (string path in shaderAry)
		{
			// The empty first argument and the trailing null and true values are the same for
			// every shader, so options for a single shader cannot be set through this loop.
			LoadHelp.LoadObject(string.Empty, path ,ThreadPriority.High, null, true, true);
		}
	}
}
