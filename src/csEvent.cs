/*
 * Plays a short cutscene before a chapter's battle by chaining LeanTween moves through completion
 * callbacks. The player and queen walk in and blush (End1), enemies enter after 1 s (EnemyMove,
 * then End2), everyone turns, and the queen and enemies leave (End3). End4 then marks the chapter
 * event as seen and loads the battle. Awake picks the player animation from the first filled slot
 * and adds a map scene.
 */
using UnityEngine;

public class csEvent : MonoBehaviour
{
	[SerializeField]
	tk2dSpriteAnimator playerAni;
	[SerializeField]
	tk2dSpriteAnimator queenAni;
	[SerializeField]
	tk2dSpriteAnimator enemy1Ani;
	[SerializeField]
	tk2dSpriteAnimator enemy2Ani;
	
	[SerializeField]
	tk2dSprite playerEmo;
	[SerializeField]
	tk2dSprite queenEmo;
	
	[SerializeField]
	Transform playerTf;
	[SerializeField]
	Transform queenTf;
	[SerializeField]
	Transform e1Tf;
	[SerializeField]
	Transform e2Tf;
	
	void Awake()
	{
		// The first slot below EssentialBoundary with a positive ID sets the player animation from
		// that character's saved class.
		for (int i = 0; i < (int)Placement.EssentialBoundary; ++i)
		{
			int trID = csData.Inst.GetInt(csWords.LOCATION + i);
			if (trID > (int)Placement.None)
			{
				int cls = csData.Inst.GetInt(csWords.CLASS+trID);
				playerAni.Play(cls + csWords.ani);
				break;
			}
		}
		
		// Enemy animation names come from the chapter: chapter 2 gives 1023 and 1029, each
		// followed by csWords.ani.
		enemy1Ani.Play((1000 + csData.Inst.Chapter*10+3) + csWords.ani);
		enemy2Ani.Play((1000 + csData.Inst.Chapter*10+9) + csWords.ani);

		// The map is picked by chapter remainder: below 18 uses %3, below 27 uses %4, and
		// otherwise %5, so chapter 20 loads "map0".
		if (csData.Inst.Chapter < 18)
		{
			Application.LoadLevelAdditive("map" + csData.Inst.Chapter%3);
		}
		else if (csData.Inst.Chapter < 27)
		{
			Application.LoadLevelAdditive("map" + csData.Inst.Chapter%4);
		}
		else
		{
			Application.LoadLevelAdditive("map" + csData.Inst.Chapter%5);
		}
	}
	
	void Start()
	{
		playerTf.localPosition = new Vector3(-6, 2, 0);
		queenTf.localPosition = new Vector3(6, 2, 0);
		e1Tf.localPosition = new Vector3(12, 2, 0);
		e2Tf.localPosition = new Vector3(12, 2, 0);
		
		LeanTween.moveLocalX(playerTf.gameObject, -1, 1.5f);
		LeanTween.moveLocalX(queenTf.gameObject, 1, 1.5f).setOnComplete(End1);
	}
	
	void End1()
	{
		playerEmo.gameObject.SetActive(true);
		queenEmo.gameObject.SetActive(true);
		
		playerEmo.SetSprite("icon_blush");
		queenEmo.SetSprite("icon_blush");
		
		Invoke("EnemyMove", 1f);
	}
	
	void EnemyMove()
	{
		LeanTween.moveLocalX(e1Tf.gameObject, 0, 3);
		LeanTween.moveLocalX(e2Tf.gameObject, 2, 3).setOnComplete(End2);
	}
	
	void End2()
	{
		playerEmo.SetSprite("icon_important");
		queenEmo.SetSprite("icon_important");
		
		LeanTween.rotateY(queenTf.gameObject, 0, .5f);
		LeanTween.rotateY(e1Tf.gameObject, 0, .5f);
		LeanTween.rotateY(e2Tf.gameObject, 0, .5f).setOnComplete(End3);
	}
	
	void End3()
	{
		playerEmo.SetSprite("icon_angry");
		
		LeanTween.moveLocalX(queenTf.gameObject, 8, 1.5f);
		LeanTween.moveLocalX(e1Tf.gameObject, 8, 1.5f);
		LeanTween.moveLocalX(e2Tf.gameObject, 8, 1.5f).setOnComplete(End4);
	}
	
	void End4()
	{
		// Storing Chapter + 1 makes the EVENT == Chapter check in csDeployBoxManager.EnterBattle
		// fail for this chapter, so later entries skip the cutscene.
		csData.Inst.Set(csWords.EVENT, csData.Inst.Chapter+1);
		
		csData.Inst.sceneName = "battle";
		Application.LoadLevel("load");
	}
}
