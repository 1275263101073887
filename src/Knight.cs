/*
 * Controls the knight's HP, its walk into position, its attacks, the hits it takes, its heals and
 * its death. Start registers the knight with GameController, sets max HP and calls PlayerInit,
 * which walks the knight from the start position to limitPos. It also starts two endless
 * coroutines: UpdateUI refreshes max HP and the HUD every frame, and Attacking releases the attack
 * lock after a short time. At the stop point MoveAttackZone auto-attacks every AttackSpeed seconds
 * while a monster exists, and touch input can also call Attack. A hit that brings HP to zero calls
 * Die, which restarts the stage.
 */
using UnityEngine;
using DG.Tweening;
using EZCameraShake;
using System.Collections;
using UnityEngine.UI;

public class Knight : MonoBehaviour
{
	private float currentHp;
	private float currentMaxHp;
	public float CurrentMaxHp
	{
		get { return currentMaxHp;}
		set {
			// Only an increase is added to current HP; a decrease leaves current HP above the new
			// max until it is next set.
			float raise = value - currentMaxHp;
			currentMaxHp = value;
			if(raise > 0)
			{
				CurrentHP += raise;
			}
		}
	}

	private float CurrentHP 
	{
		get { return currentHp; }
		set
		{
			currentHp = value;

			// Die runs on every set to zero or below, so callers check isDie first.
			if (CurrentHP <= 0)
			{
				currentHp = 0;
				Die();
			}

			if (CurrentHP >= CurrentMaxHp)
			{
				currentHp = CurrentMaxHp;
			}
		}
	} // 0~최대체력 사이 유지
	private float hitDamage;

	public bool isDie;
	private bool doAttack;
	private bool attacking;
	private bool isCameraSplash;

	public Transform endpos;
	public Transform buffPos;
	public Animator aniKnightHud;
	public Animator aniMonsterHud;
	public Transform tr_Heal;
	public Transform tr_cri;

	private Transform effectPos;

	/// <summary>
	/// Walking speed in world units per second.
	/// </summary>
	private int moveSpeed = 2;
	/// <summary>
	/// Seconds during which further Attack calls are ignored after an attack.
	/// </summary>
	private float maxAttackSpeed = 0.09f;
	private Vector2 startV2;
	private Vector2 endV2;
	/// <summary>
	/// The x value where the walk stops; the knight is snapped to this exact position.
	/// </summary>
	private Vector3 limitPos = new Vector3(-0.3f, 0.15f, 0);
	public float ccBuffCooltime = 150f;

	private AudioSource audioSource;
	private SpriteRenderer spriteRenderer;
	private Text hpText;
	private Animator ani;
	
	private Vector3 cameraPos;
	private CharacterManager CM;
	private GameController GM;
	private IEnumerator attack;
	private IEnumerator update;

	private void Awake()
	{
		ani = GetComponentInChildren<Animator>();
		// The child objects and scene objects named here must exist, or Awake throws.
		effectPos = transform.Find("EffectPos").GetComponent<Transform>();
		buffPos = transform.Find("BuffPos").GetComponent<Transform>();

		spriteRenderer = GetComponent<SpriteRenderer>();
		hpText = GameObject.Find("HudText").GetComponent<Text>();
		aniKnightHud = GameObject.Find("KnightHud").GetComponent<Animator>();
		aniMonsterHud = GameObject.Find("MonsterHudUI").GetComponent<Animator>();

		// Rest position of the camera, used by PlayerInit and CameraSplash to reset it.
		cameraPos = Camera.main.transform.position;
	}

	private void Start()
	{
		GM = GameController.Instance;
		CM = CharacterManager.Instance;
		GM.knight = this;
		// Set before PlayerInit so its refill to full HP uses the real maximum.
		CurrentMaxHp = CM.knightStatus.SumHp();
		
		PlayerInit();

		attack = Attacking();
		update = UpdateUI();
		StartCoroutine(update);
		StartCoroutine(attack);
	}
	public void PlayerInit()
	{
		ani.SetFloat("Speed", 1f);
		SoundManager.Instance.PlayBGM("Main");
		Camera.main.transform.position = cameraPos;
		// While the knight walks, this flag blocks Hit, Healing and Attack.
		GM.isMoveGame = true;
		GM.isGameStop = false;
		isDie = false;
		// Restarting by name replaces a walk that is already running instead of running two.
		StopCoroutine("MoveAttackZone");
		StartCoroutine("MoveAttackZone");
		spriteRenderer.DOColor(Color.white, 0);
		CurrentHP = CurrentMaxHp;
	}
	/// <summary>
	/// UI 텍스트 갱신.
	/// </summary>
	private IEnumerator UpdateUI()
	{
		while (true)
		{
			// 체력 정보 갱신
			CurrentMaxHp = (int)CM.knightStatus.SumHp();
			hpText.text = $"{(int)CurrentHP:F0} / {CurrentMaxHp:F0}";

			HudManager.Instance.CalculationHud("Knight", (int)CurrentHP, CurrentMaxHp);
			yield return null;
		}
	}

	private IEnumerator MoveAttackZone()
	{
		transform.position = CharacterManager.Instance.startPos;
		Run();

		while (true)
		{
			transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);

			if (transform.position.x >= limitPos.x)
			{
				transform.position = limitPos;

				GM.isMoveGame = false;
				ani.SetBool("Run", false);
				ani.SetTrigger("Idle");
				ani.SetFloat("Speed", 2f);

				if (!isDie && MonsterSpawnManager.Instance.isExist)
				{
					// Waits out one AttackSpeed delay and then attacks, which repeats each frame
					// the knight stands at the stop point.
					yield return StartCoroutine(StartAttack());
				}
			}
			yield return null;
		}
	}
	private IEnumerator StartAttack()
	{
		yield return new WaitForSeconds(CM.knightStatus.AttackSpeed);
		Attack();
	}
	
	private void Run()
	{
		ani.SetBool("Run", true);
	}

	/// <summary>
	/// 프로토타입에서는 버튼을 누를 시에 몬스터 스폰,
	/// 지금은 몬스터가 움직일 때 기사는 정적인 상태이니 플레이어 터치로 공격.
	/// </summary>
	public void Attack()
	{
		if(doAttack)
		{
			return;
		}

		if (!isDie && !GM.isMoveGame && !GM.isGameStop)
		{
			ani.SetTrigger("Attack");
			AttackEffect();
			AchivementManager.Instance.achiveList[11]++;
			doAttack = true;
		}
	}
	private IEnumerator Attacking()
	{
		float time = maxAttackSpeed;
		while (true)
		{
			time -= Time.deltaTime;
			if(time <= 0)
			{
				time = maxAttackSpeed;
				doAttack = false;
				attacking = false;
			}

			// A new attack resets the timer, so the lock lasts a full maxAttackSpeed, 0.09 s by
			// default.
			if (doAttack && !attacking)
			{
				attacking = true;
				time = maxAttackSpeed;
			}
			yield return null;
		}
	}
	private void Die()
	{
		GoogleManager.Instance.SendAchivement("YOUR_ACHIEVEMENT_ID");
		isDie = true;
		SoundManager.Instance.PlaySound("KnightDead");
		ani.SetBool("Run", false);
		ani.SetTrigger("Die");

		// StopAllCoroutines also ends the walk loop and any flash or camera coroutine, so the UI
		// and attack-lock coroutines are restarted right away (the same enumerators are resumed
		// rather than recreated) and the camera nudge is free again.
		StopAllCoroutines();
		isCameraSplash = false;
		StartCoroutine(update);
		StartCoroutine(attack);

		GM.StartStage();
	}

	public void Hit(float hitdamage)
	{
		if (!isDie && !GM.isGameStop && !GM.isMoveGame)
		{
			// Defence is a percentage cut; 200 damage with EquipDefence 25 deals 150.
			float res = hitdamage - hitdamage * (CM.knightStatus.EquipDefence / 100f);
			CurrentHP -= res;

			FloatingText.Instance.CreaterFloatingText(res, "Hit");   // 방어로 인한 데미지 처리결과 출력
			SoundManager.Instance.PlaySound("KnightHit");

			StartCoroutine(DamagedSpriteColor());
			aniKnightHud.SetTrigger("HitHud");
			
			CameraShaker.Instance.ShakeOnce(1f, 1f, 0.15f, 0.15f);
			// Keeps camera nudges from overlapping; the flag is cleared when CameraSplash ends.
			if(!isCameraSplash)
            {
				isCameraSplash = true;
				StartCoroutine(CameraSplash(0.06f, 1));
            }
		}
	}

	private IEnumerator DamagedSpriteColor()
    {
		spriteRenderer.DOColor(Color.red, 0.05f);
		yield return new WaitForSeconds(0.2f);
		spriteRenderer.DOColor(Color.white, 0.05f);
	}

	/// <summary>
	/// flag 0 nudges the camera up (monster hit), any other value nudges it left (knight hit) by
	/// offset world units.
	/// </summary>
	private IEnumerator CameraSplash(float offset, int flag)
    {
		// Offsets from the rest position rather than the current one, so the camera always returns
		// to cameraPos.
		Vector3 pos = cameraPos;
	
		if (flag.Equals(0)) // 몬스터 데미지
        {
			pos.y += offset;
			Camera.main.transform.position = pos;
			yield return new WaitForSeconds(0.05f);
			pos.y -= offset;
        }
        else // 기사 데미지
        {
			pos.x -= offset;
			Camera.main.transform.position = pos;
			yield return new WaitForSeconds(0.05f);
			pos.x += offset;
		}

		Camera.main.transform.position = cameraPos;
		isCameraSplash = false;
	}

	public void Healing(float heal)
	{
		if (!isDie && !GM.isGameStop && !GM.isMoveGame)
		{
			// Caps the heal at the missing HP so the floating text shows the real amount; SumHp
			// 1000, HP 700 and heal 600 show 300.
			float missingHp = CM.knightStatus.SumHp() - CurrentHP;
			if(heal > missingHp)
			{
				heal = missingHp;
			}
			CurrentHP += heal;
			FloatingText.Instance.CreaterFloatingText(heal, "Heal");
		}
	}

	public void AttackEffect()
	{
		if(MonsterSpawnManager.Instance.monster != null)
        {
			ObjectPoolManager.instance.CreateEffect(effectPos.position);
			// A value from 0 to 99 makes SumCriChance a percentage; 30 crits on 30 of the 100
			// values.
			int rand = Random.Range(0, 100);

			if (rand < CM.knightStatus.SumCriChance())
			{
				StartCoroutine(CameraSplash(0.02f, 0));
				SoundManager.Instance.PlaySound("KnightCriticalAttack");

				// Critical damage is damage × (1 + SumCriDamage / 100); damage 100 with
				// SumCriDamage 150 deals 250.
				float criticalDamage = CM.knightStatus.SumDamage() + CM.knightStatus.SumDamage() * (CM.knightStatus.SumCriDamage() * 0.01f);
				MonsterSpawnManager.Instance.monster.Hit(criticalDamage);
				FloatingText.Instance.CreaterFloatingText(criticalDamage, "KnightCri");

				aniMonsterHud.SetTrigger("HitHud");
			}
			else
			{
				SoundManager.Instance.ShotAttackSound();
				MonsterSpawnManager.Instance.monster.Hit(CM.knightStatus.SumDamage());
				FloatingText.Instance.CreaterFloatingText(CM.knightStatus.SumDamage(), "KnightAtk");
			}
		}
		
	}
}
