/*
 * Fades an enemy's materials in and out by swapping in a transparent shader and setting its
 * "_Alpha" value each update. A new controller stores the original shaders, switches to the fade
 * shader and starts fading in. When alpha passes 1, end switches to the opaque light-probe shader
 * with the stage's light-probe amount and stops updating. vanish switches back to the fade shader
 * and fades out until alpha drops below 0, which sets isFinished. init must run before any
 * instance is created, or fade_shader is null.
 */
using UnityEngine;
using ARPG.Action;


namespace ARPG.Action.Enemy
{
		internal class FadeController
		{
				/// <summary>
				/// Fade-in gains alpha twice as fast per unit of delta as fade-out loses it. From 0
				/// to 1 takes 0.5 units of delta, against 1 unit for fading out.
				/// </summary>
				const float in_spd = 2;
				const float out_spd = 1;

				delegate void UpdateFunc (float t);

				float alpha;
				int num;
				Material[] mats;
				Shader[] shaders;
				UpdateFunc update_func;
				bool finished;
				static Shader mShaderLp;

				public FadeController (Renderer renderer)
				{
						mats = renderer.materials;
						num = mats.Length;
						shaders = new Shader[ num ];
						for ( int i=0; i<num; ++i ) {
								Material m = mats [i];
								shaders [i] = m.shader;
								m.shader = fade_shader;
						}

						set_alpha (0);
						update_func = fade_in;
				}

				static Shader fade_shader = null;

				/// <summary>
				/// Looks the shader up by name first, then falls back to a bundled resource.
				/// </summary>
				public static void init ()
				{
						fade_shader = Shader.Find ("ARPG//Light Probes/Transparent");
						if (fade_shader == null) {
								fade_shader = Resources.Load<Shader> ("Shader/LightProbes - Transparent");
						}
				}

				void start ()
				{
						foreach (Material m in mats) {
								m.shader = fade_shader;
						}
				}

				void end ()
				{
						alpha = 1;
						// The opaque shader is looked up only once and then shared by all
						// instances.
						if (mShaderLp == null) {
								mShaderLp = Shader.Find ("ARPG/Light Probes/Opaque");
								if (mShaderLp == null) {
										mShaderLp = Resources.Load<Shader> ("Shader/LightProbes - Opaque");
								}
						}
						ActionMain am = ActionMain.getInstance ();
						int st = am.getStage ();
						float lp = am.getStageData (st).light_probes;
						for (int i = 0; i < num; ++i) {
								Material m = mats [i];
								m.shader = mShaderLp;
								m.SetFloat ("_Amount", lp);
								m.SetFloat ("_Alpha", 1);
						}
						update_func = null;
				}

				/// <summary>
				/// Writes the current alpha field to each material. A failure on one material is
				/// logged and the loop carries on with the rest.
				/// </summary>
				void set_alpha (float a)
				{
						foreach (Material m in mats) {
								try {
										m.SetFloat ("_Alpha", alpha);
								} catch (System.Exception e) {
										Dorbetor.Log.e (string.Format ("[{0}] {1}", m.name, e.Message));
								}
						}
				}

				/// <summary>
				/// Material alpha is written before the step runs, so what is drawn lags the newest
				/// value by one update. Once update_func is cleared, this does nothing.
				/// </summary>
				public void update (float delta)
				{
						if (update_func != null) {
								set_alpha (alpha);
								update_func (delta);
						}
				}

				void fade_in (float delta)
				{
						alpha += in_spd * delta;
						if (alpha > 1) {
								end ();
						}
				}

				void fade_out (float delta)
				{
						alpha -= out_spd * delta;
						// Stops updating and reports the fade-out as complete.
						if (alpha < 0) {
								finished = true;
								update_func = null;
						}
				}

				/// <summary>
				/// Skips the rest of the fade-in and goes straight to the opaque state.
				/// </summary>
				public void cancel_fade_in ()
				{
						end ();
				}

				public void vanish ()
				{
						start ();
						update_func = fade_out;
				}

				public bool isFinished ()
				{
						return finished;
				}
		}
}
