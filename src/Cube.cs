/*
 * Tracks the player cube's energy. Each finished move costs one charge, and once charge falls
 * below a threshold the cube light, the chandelier light and the shader's "_Charge" value dim
 * along a curve. At zero the cube is marked discharged, game over is shown and the discharge
 * animation is triggered. DischargeAnimFinish, when called, hides the cube and raises
 * GameOverEvent. AddCharge and Resurrect refill charge; when charge was low, a coroutine brightens
 * the light back up while the recharging flag pauses dimming.
 */
using UnityEngine;
using System.Collections;

public class Cube : MonoBehaviour
{
	public delegate void GameOverDelegate();
	public event GameOverDelegate GameOverEvent;

	public Light cubeLight;
	public Light chandelierLight;

	public int charge;
	public int maxCharge = 150;
	public CellColorEnum color = CellColorEnum.Orange;

	public ParticleSystem crumbs;
	public GameObject energyProgressBar;

	public TextMesh textEnergy;

	private Animator animator;
	private Material material;
	private int dischargeThreshold = 50;
	private float[] energyPositionZ = { -0.5f, 0f };
	private float[] energyScaleX = { 0f, 1.55f };

	[Tooltip("Discharge light transition. X-axis = charge 0 to 1, y-axis = light intensity")]
	public AnimationCurve lightTransition = AnimationCurve.EaseInOut(0f, 0f, 50f, 4f);
	private float lightMaxIntensity = 4f;

	private Chandelier chandelier;

	//animator props
	public bool discharged = false;
	private int dischargeHash = Animator.StringToHash("discharged");
	private int resurrectHash = Animator.StringToHash("resurrect");
	bool recharging = false;

	void Start()
	{
		animator = this.GetComponent<Animator>();
		material = GetComponent<MeshRenderer>().material;
		chandelier = chandelierLight.GetComponent<Chandelier>();
		// Init writes to the material, so it runs only after the material is cached above.
		Init();
	}

	public void OnGameStart()
	{
		Init();
		SetChangeIndicatorVisible(true, true);
		textEnergy.text = charge + "";
	}

	public void OnGameOver()
	{
		SetChangeIndicatorVisible(false, true);
	}

	public void Init(int pInitialCharge)
	{
		maxCharge = pInitialCharge;
		Init();
	}

	public void Init()
	{
		charge = maxCharge;
		discharged = false;
		material.SetFloat("_Charge", 1f);
		cubeLight.intensity = lightMaxIntensity;
		chandelierLight.enabled = false;
	}

	public void MoveDone()
	{
		// Charge drops and the bar updates even while discharged or recharging; only the lighting
		// is frozen then.
		charge -= 1;

		if (!discharged && !recharging)
		{
			if (charge <= 0)
			{
				discharged = true;
				// Stops any running recharge, color or indicator fade so none of them overwrites
				// the discharged state.
				StopAllCoroutines();
				UIManager.instance.ShowGameOver();
				animator.SetTrigger(dischargeHash);
			}
			else if (charge < dischargeThreshold)
			{
				// With the default curve, a charge of 25 gives intensity 2 and a shader charge of
				// 0.5.
				float intensity = lightTransition.Evaluate(charge);
				cubeLight.intensity = intensity;
				chandelier.ChangeIntensity(intensity);
				// Dividing by lightMaxIntensity maps the light intensity onto the 0 to 1 shader charge.
				material.SetFloat("_Charge", intensity / lightMaxIntensity);
			}
		}

		UpdateChargeBar();
	}

	void UpdateChargeBar()
	{
		textEnergy.text = charge + "";

		//set text to hidden if 0
		if (charge.Equals(0))
		{
			textEnergy.text = "";
		}
	}

	public void AddCharge(int pBatteryCapacity, CellColorEnum cellColor)
	{

		// The threshold is checked before the battery is added, so only a cube that was already
		// dim gets the brightening coroutine.
		if (charge < dischargeThreshold)
		{
			recharging = true;
			StopAllCoroutines();
			StartCoroutine(Recharge());
		}

		charge += pBatteryCapacity;
		if (charge > maxCharge)
		{
			// Overflow is capped one above maxCharge. With a max of 150, 40 plus 200 becomes 151,
			// and the next MoveDone brings it back to 150.
			charge = maxCharge + 1;
		}
	}

	public void DischargeAnimFinish()
	{
		GetComponent<MeshRenderer>().enabled = false;
		crumbs.gameObject.SetActive(false);
		cubeLight.gameObject.SetActive(false);
		chandelierLight.enabled = false;

		GameOverEvent();
	}

	IEnumerator Recharge()
	{
		float duration = 3;
		while (duration > 0)
		{
			yield return new WaitForSeconds(Time.deltaTime);
			duration -= Time.deltaTime;
			// The lerp factor shrinks as duration runs out, so the light approaches full intensity
			// ever more slowly and may stop short of it after about three seconds.
			float intensity = Mathf.Lerp(cubeLight.intensity, lightMaxIntensity, Time.deltaTime * duration);
			cubeLight.intensity = intensity;
			chandelier.ChangeIntensity(intensity);
			material.SetFloat("_Charge", intensity / lightMaxIntensity);
		}

		recharging = false;
	}

	public void Resurrect()
	{
		GetComponent<MeshRenderer>().enabled = true;
		// Charge is zero or below at this point, so the sum stays under the cap and, when under
		// the threshold, starts the recharge coroutine.
		AddCharge(maxCharge, color);
		crumbs.gameObject.SetActive(true);
		cubeLight.gameObject.SetActive(true);
		GameManager.instance.StartGame();
		animator.SetTrigger(resurrectHash);
		discharged = false;
	}

	public void ChangeColor(CellColorEnum cellColor)
	{
		// The old color is read before the color field is replaced; both colors are looked up by
		// the enum's integer value.
		Color oldColor = ColorManager.instance.colors[(int)color];
		Color newColor = ColorManager.instance.colors[(int)cellColor];
		this.color = cellColor;
		crumbs.startColor = newColor;
		StartCoroutine(ChangeColorAnim(oldColor, newColor));
	}

	IEnumerator ChangeColorAnim(Color oldColor, Color newColor)
	{
		/*
		 * colors change over the animation length
		 * 
		 * charge bar changes too
		 */

		float length = 1;
		float t = 0;
		int framesPerSecond = 60; //my desired smoothness
		float frameTime = 1f / framesPerSecond;
		// The text keeps its current alpha through the color fade, so hidden text stays hidden.
		float textAlpha = textEnergy.color.a;

		SpriteRenderer energySprite = energyProgressBar.GetComponent<SpriteRenderer>();

		while (t < length)
		{
			yield return new WaitForSeconds(frameTime);
			// The fixed 1/60 step gives about 60 steps however long each frame really takes.
			t += frameTime;
			Color lerpedColor = Color.Lerp(oldColor, newColor, t / length);

			cubeLight.color = lerpedColor;
			chandelierLight.color = lerpedColor;
			material.color = lerpedColor;
			energySprite.color = lerpedColor;

			//reset text alpha
			lerpedColor.a = textAlpha;
			textEnergy.color = lerpedColor;

		}
	}

	public void SetChangeIndicatorVisible(bool isVisible, bool animated)
	{
		// The renderer switches immediately, so an animated fade can only be seen when showing the
		// text.
		textEnergy.GetComponent<MeshRenderer>().enabled = isVisible;
		if (animated)
		{
			StartCoroutine(AnimateChargeIndicator(isVisible));
		}
		else
		{
			Color c = textEnergy.color;
			c.a = (isVisible) ? 1 : 0;
			textEnergy.color = c;
		}
	}

	IEnumerator AnimateChargeIndicator(bool isVisible)
	{
		float length = 0.5f;
		float t = 0;
		int framesPerSecond = 60; //my desired smoothness
		float frameTime = 1f / framesPerSecond;
		Color col = textEnergy.color;
		float startAlpha = (isVisible) ? 0 : 1;
		float endAlpha = (isVisible) ? 1 : 0;

		while (t < length)
		{
			yield return new WaitForSeconds(frameTime);
			t += frameTime;
			col.a = Mathf.Lerp(startAlpha, endAlpha, t / length);
			textEnergy.color = col;
		}
	}

	public void PickUpIlluminator()
	{
		chandelierLight.GetComponent<Chandelier>().TurnOn();
	}
}
