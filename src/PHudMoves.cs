/*
 * Drives the in-game HUD for moves and score. Init reads the map's target score and three step
 * percentages, then places the grade markers along the score slider. SetScore fills the slider as
 * score over target and swaps the grade prefab under holderGrade only when the reached grade
 * changes. Setting moveInc adds moves to the play limit one at a time. Init must run before
 * SetScore, because GetGrade reads the step array that Init caches.
 */
using UnityEngine;
using System.Collections;

public class PHudMoves : PUIBase {
  private const float GRADE_POS_BEGIN = -48f;
  private const float GRADE_POS_WIDTH = 96f;

  public GameObject holderGrade;

  public UILabel lbMoves;
  public UILabel lbScore;
  public UISprite sprScoreRating;
  public UISlider sldScore;
  public UISprite[] sprGrade;

  private string[] gradeName = new string[] { string.Empty, "ScoreRate1", "ScoreRate2", "ScoreRate3" };
  private GameObject goGrade;
  private int prevGrade = 0;
  private int mapScore;
  private int[] step;

  public int moveInc {
    set {
      StartCoroutine(OnMoveInc(value));
    }
  }

  public void Init() {
    prevGrade = 0;
    mapScore = PBlockManager.Inst.map.score;
    step = PBlockManager.Inst.map.step;

    for (int i = 0; i < 3; ++i) {
      Vector2 vPos = sprGrade[i].transform.localPosition;
      // Steps are percentages of the target score, mapped onto a 96-unit span that starts at -48;
      // for example, a step of 75 gives -48 + 0.75 * 96 = 24.
      vPos.x = GRADE_POS_BEGIN + (float)step[i] / 100 * GRADE_POS_WIDTH;
      sprGrade[i].transform.localPosition = vPos;
    }
  }

  public void SetMoves(int moves) {
    lbMoves.text = moves.ToString();
  }

  public void SetScore(int score) {
    lbScore.text = score.ToString("N0");

    mapScore = PBlockManager.Inst.map.score;
    // For example, 4,500 points against a 6,000 target gives 0.75, and GetGrade reads this slider
    // value back.
    sldScore.value = (float)score / (float)mapScore;

    int grade = GetGrade();
    // The rating prefab is rebuilt only when the grade changes, so repeated scores at the same
    // grade do nothing further.
    if (prevGrade == grade) {
      return;
    }
    prevGrade = grade;

    if (grade == 0) {
      sprScoreRating.enabled = false;
      return;
    }

    if (null != goGrade) {
      Destroy(goGrade);
    }
    goGrade = CreateScoreRating(grade);
  }

  private GameObject CreateScoreRating(int grade) {
    string prefabName = string.Format("Prefabs/Score Rating-{0}", grade);
    GameObject go = Instantiate(Resources.Load(prefabName)) as GameObject;
    Transform tm = go.transform;
    tm.parent = holderGrade.transform;
    tm.localPosition = Vector3.zero;
    tm.localRotation = Quaternion.identity;
    tm.localScale = Vector3.one;

    return go;
  }

  private int GetGrade() {
    int rate = (int)(sldScore.value * 100);
    // The highest step is checked first: with steps 30, 60 and 90, a rate of 72 fails 90, passes
    // 60 and returns grade 2; a rate below every step returns 0.
    for (int i = 2; i >= 0; --i) {
      if (rate >= step[i]) {
        return i + 1;
      }
    }

    return 0;
  }

  private IEnumerator OnMoveInc(int nValue) {
    // Each added move waits BOOSTER_MOVE_INC_DELAY, so the move limit climbs one at a time; every
    // assignment to moveInc starts its own coroutine.
    for (int i = 0; i < nValue; ++i) {
      PPlayManager.Inst.moveLimit++;
      yield return new WaitForSeconds(PConfig.BOOSTER_MOVE_INC_DELAY);
    }
  }
}
