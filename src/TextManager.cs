/*
 * Holds the game's fixed Korean display strings as static arrays: gameplay tips, achievement
 * labels, boss names with matching descriptions, and five tutorial dialogue sets. Nothing is
 * computed here, and readers index these arrays directly, so entry order matters. TutorialManager
 * copies the five tutorial arrays into its own jagged array in Awake.
 */
using UnityEngine;

public class TextManager : MonoBehaviour {

    /// <summary>
    /// readonly fixes only the array reference; the entries themselves can still be reassigned at
    /// runtime.
    /// </summary>
    public static readonly string[] TIP = new string[] {
        "죽음이 다가올때에는 회복을 사용해 주세요.",
        "광폭스킬은 치명타확률을 100% 올려준답니다!",
        "스테이지를 5번 클리어할 때마다 장비상자를 얻을 수 있어요!", 
        "상자는 열쇠가 있어야 열 수 있습니다.",
        "각종 장비는 분해가 가능하답니다.",
        "열쇠는 업적보상과 적혼구매로도 얻을 수 있습니다.",
        "Q : 적혼이 뭔가요? A : 붉은영혼입니다. ",
        "헌팅보스를 클리어하면 고급상자를 얻을 수 있어요!",
        "장비 업그레이드를 통해 강력해 질 수 있습니다.",
        "철 조각은 장비분해를 통해서도 얻을 수 있어요!",
        "업그레이드시 장비의 능력이 10% 증가합니다" ,
        "스테이지 200 부터는 일정 확률로 보스에게 고급 장비를 얻을 수 있습니다.",
        "게임을 너무 오래하면 건강에 안좋아요~",
        "저의 또 다른 게임 표류소년의 무인도 키우기도 많이 사랑해주세요.",
        "개선할 점은 리뷰나 페이스북 페이지 댓글로 남겨주세요!"
    };

    /// <summary>
    /// Seventeen labels, read by position.
    /// </summary>
    public static readonly string[] ACHIVE_NAME = new string[] {
        "마물 처치하기",
        "공격력 업그레이드",
        "체력 업그레이드",
        "회복 재사용 시간 업그레이드",
        "광고 시청하기",
        "보스 처치하기",
        "전설 상자 열기",
        "희귀 상자 열기",
        "고급 상자 열기",
        "일반 상자 열기",
        "광폭 스킬 사용하기",
        "공격하기",
        "장비 분해하기",
        "무기 획득하기",
        "갑옷 획득하기",
        "투구 획득하기",
        "악세사리 획득하기"
    };
    /// <summary>
    /// Fifteen names in the same order as the boss prefabs loaded into
    /// MonsterSpawnManager.DicDocumentMonster.
    /// </summary>
    public static readonly string[] MONSTER_NAME = new string[] {
        "트롤", "고블린", "미노타우로스", "리자드맨", "다이어울프",  "트렌트", "오크",
        "스콜피온", "스파이더", "레드 드래곤", "가고일",  "파이어 데몬", "그린 드래곤", "메두사", "오크울프"
    };
    /// <summary>
    /// Fifteen entries, paired by index with MONSTER_NAME.
    /// </summary>
    public static readonly string[] MONSTER_SBSCRIPTION = new string[] {
        "강력한 요술을 부리며 심한 악행을 벌이는 나쁜 요정이다.",
        "녹색에 쭈글쭈글하고 매우 못 생겼다.", 
        "소 머리에 인간의 몸을 한 괴수인.", 
        "인간도 아닌 도마뱀도 아닌 너는 무엇?", 
        "북부지방에 사는 사나운 다이어울프",
        "잠들지 못한자가 나무로 환생했다.", 
        "능은 낮으나 힘이 매우 쌘것이 특징이다.", 
        "꼬리에 물리면 최소 사망", 
        "배에 독가스를 품고 다니는 거미이다.",
        "화산섬의 주인 레드 드래곤이다.", 
        "피부가 돌로 되어 매우 단단한 것이 특징이다", 
        "용암속에 살고 있는 괴물", 
        "초원을 관리하는 용 (레드 드래곤과 형제이다)",
        "그녀의 얼굴을 보면 돌이 된다는 것은 전설이다.", 
        "마물들의 우두머리이다."
    };
    /// <summary>
    /// Tutorial step 0. TutorialManager advances a step when its line index reaches an array's
    /// length, so the line counts per set matter: 4, 4, 3, 5 and 4.
    /// </summary>
    public static readonly string[] TUTORIAL_1 = new string[] {
            "몇 일간 관 속에 있엇더니 몸이 너무 뻐근하군",
            "저기 보이는 마물들로 내 몸을 좀 풀어야겠구나",
            "과연 해골의 몸으로 제 실력을 낼 수 있을지 모르겠군",
            "*첫 번째 마물 대장을 처치해 볼까요?*"  };
    public static readonly string[] TUTORIAL_2 = new string[] {
            "으하하 뼈 밖에 없는데도 기운이 넘치는구나.",
            "이것이 어둠의 힘인가? 썩 유쾌한 기분은 아니군",
            "다음엔 어떤놈들이 기다리고 있을려나 하하하",
            "*< 5 > 스테이지 보스를 처치해 보세요*"  };
    public static readonly string[] TUTORIAL_3 = new string[] {
            "저 상자는 뭐지? 왠지 좋은게 들어 있을거 같은데",
            "무엇이 들어있을지 궁금하군. 뭐야 열려면 < 열쇠 > 가 필요해!?",
            "*상자를 열려면 < 열쇠 >가 필요합니다. 업적 메뉴에서 < 열쇠 > 를 보상 받으세요*"};
    public static readonly string[] TUTORIAL_4 = new string[] {
            "어이 당신! 날 보고 있는 당신말이야",
            "내가 왕 이전에 대장장이 출신인것을 아는가?",
            "< 철 조각 > 이 좀 있으면 장비를 업그레이드 할 수 있다네",
            "< 철 조각 > 을 좀 모아 주게",
            "*장비를 분해 하여 < 철 조각 >을 얻을 수 있습니다*"};
    public static readonly string[] TUTORIAL_5 = new string[]{
            "마물들 중에 매우 강력한놈들이 있는것으로 아는데..",
            "그 놈들을 잡아 나의 노예로 부려야겠다",
            "(흐흐..일 시키고 돈벌어오면 개꿀..)",
            "*< 헌팅 > 메뉴에서 특별한 몬스터를 확인해 보세요*"
        };
}
