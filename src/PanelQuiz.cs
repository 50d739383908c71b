/*
 * Runs the opening personality quiz. Start loads a language JSON from Resources and builds the
 * questions, each answer carrying four school points, then shows the intro. Each click stores the
 * chosen answer in the slot for the current question. Once every slot is filled, the State setter
 * switches to the outro. The outro picks the school with the highest total, creates the player and
 * opens the first shop items, then spawns the character hidden until Shop.OnQuizCharAppeared. It
 * also marks the quiz completed in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using SimpleJSON;


public class PanelQuiz : SceneBase
{
	private static readonly string[] ArrayQuestionTexts = new string[5]
	{
		"Your friend is attacked, what would you do?",
		"What is the most important to you?",
		"Your favorite color?",
		"You found answers for final exam, you would..?",
		"Will you help someone in need?"
	};

	private static readonly string[,] ArrayAnswerTexts = new string[,]
	{
		{ "Rush in the fight", "Plan what to do", "Call for help", "Not my problem" },
		{ "Achieving my goals", "To be in peace", "Find meaning of life", "Gain mighty powers" },
		{ "Red", "Black", "White", "Green" },
		{ "Share with friends", "Share with everyone", "Report to professor", "Keep it for myself" },
		{ "What's there for me?", "It depends...", "Weak can't survive", "I will, if I can" }
	};

	private static readonly int[,][] ArrayAnswerSchoolPoints = new int[,][]
	{
		{ new int[] { 3, 0, 1, 0 }, new int[] { 0, 0, 3, 1 }, new int[] { 0, 3, 1, 1 }, new int[] { 0, 0, 0, 3 } },
		{ new int[] { 2, 1, 3, 3 }, new int[] { 0, 3, 0, 0 }, new int[] { 1, 3, 1, 1 }, new int[] { 3, 0, 1, 3 } },
		{ new int[] { 3, 0, 0, 0 }, new int[] { 0, 0, 1, 3 }, new int[] { 1, 3, 1, 0 }, new int[] { 1, 2, 3, 0 } },
		{ new int[] { 3, 2, 0, 0 }, new int[] { 2, 3, 0, 0 }, new int[] { 0, 1, 3, 0 }, new int[] { 0, 0, 1, 3 } },
		{ new int[] { 0, 0, 1, 3 }, new int[] { 1, 0, 3, 1 }, new int[] { 1, 0, 2, 3 }, new int[] { 3, 3, 1, 0 } }
	};

	public enum EState
	{
		Intro,
		Quiz,
		Outro
	}
	private EState _state = EState.Intro;

	[SerializeField] private GameObject GO_Intro;
	[SerializeField] private GameObject GO_Quiz;
	[SerializeField] private GameObject GO_Outro;

	[SerializeField] private GameObject GO_CharSpawnPoint;
	[SerializeField] private GameObject GO_CharParticlesSpawnPoint;
	[SerializeField] private GameObject GO_CharParticles;

	[SerializeField] private Animator Animator_QuizContent;
	[SerializeField] private Image Image_CharSchool;
	[SerializeField] private Text Text_Question;
	[SerializeField] private Text Text_SchoolText;
	[SerializeField] private Text Text_Welcome;
	[SerializeField] private Text Text_ButtonStart1;
	[SerializeField] private Text Text_ButtonStart2;
	[SerializeField] private Text Text_StartingCharacter;

	[SerializeField] private Button[] answerButtons;

	private const int QUESTIONS_COUNT = 5;
	private const int ANSWERS_COUNT = 4;

	private int currentQuestionIndex = 0;
	private DataQuestion currentQuestion;

	private bool _isContentFadedIn;

	private List<DataQuestion> _arrayQuestions = new List<DataQuestion>();

	/// <summary>
	/// One slot per question, null until that question is answered; both IsAnsweredAllQuestions and
	/// the school tally read every slot.
	/// </summary>
	private List<DataAnswer> _arrayAnswers = new List<DataAnswer>()
	{
		null, null, null, null, null
	};
	private GameObject GO_Char;
	private JSONArray _arrayModo;
	private int _soundIDMagic;

	private Schools _schoolID;

	void Start()
	{
		// Subscribed before Init, and removed in OnDestroy.
		Shop.OnQuizCharAppeared += OnQuizCharAppeared;

		Init();
	}
	private void OnDestroy()
	{
		Shop.OnQuizCharAppeared -= OnQuizCharAppeared;
	}
	private void OnQuizCharAppeared()
	{
		GO_Char.SetActive(true);

		GO_CharParticles.SetActive(true);
	}

	void Init()
	{
		// _state already starts as Intro, so on the first Init this assignment returns early and
		// toggles no objects.
		State = EState.Intro;

		CreateQuestions();

		SetQuestion(0);

		UpdateQuestionUI();
		UpdateNavUI();
	}

	/// <summary>
	/// Maps the system language to a file suffix; any language other than these four falls back to
	/// "English".
	/// </summary>
	string GetLanguage()
	{
        SystemLanguage lan = Application.systemLanguage;

		string toReturn = "English";
		if (lan == SystemLanguage.Spanish)
			toReturn = "Spanish";
		else if (lan == SystemLanguage.Portuguese)
			toReturn = "Portuguese";
		else if (lan == SystemLanguage.French)
			toReturn = "French";
		else if (lan == SystemLanguage.German)
			toReturn = "German";

		return toReturn;
	}

	void CreateQuestions()
	{
		string lanPath = GetLanguage();

		ManagerAnalytics.Analytics_NewDesignEvent("Languadge:" + lanPath);

		// For example, a French system loads the TextAsset at "Data/Lang_French", which must hold
		// questions, modo, starttext, buttonstart and finishtext.
		lanPath = "Data/Lang_" + lanPath;
		TextAsset asset = (TextAsset)Resources.Load(lanPath);
		string text = asset.text;

		var N = JSON.Parse(text);


		JSONArray arrayQuestions = N["questions"].AsArray;
		// Kept for the outro, where entry schoolNumber - 1 becomes the school description.
		_arrayModo = N["modo"].AsArray;

		//Texts
		Text_Welcome.text = N["starttext"];
		Text_ButtonStart1.text = N["buttonstart"];
		Text_ButtonStart2.text = N["buttonstart"];
		Text_StartingCharacter.text = N["finishtext"];

		DataQuestion q;
		JSONArray arrayAnswers;
		JSONNode questionJSON;
		for (int i = 0; i < arrayQuestions.Count; i++)
		{
			questionJSON = arrayQuestions[i];

			string question = questionJSON["question"];
			q = DataQuestion.Create(question.ToUpper());

			arrayAnswers = questionJSON["answers"].AsArray;
			for (int j = 0; j < arrayAnswers.Count; j++)
			{
				string answer = arrayAnswers[j]["answer"];

				// The answer index is its position j in the JSON, and it matches the button index
				// that Trigger_ButtonClick_ChooseAnswer receives.
				q.arrayAnswers.Add(DataAnswer.Create(j, answer.ToUpper(), GetSchoolPoints(arrayAnswers[j]["values"].AsArray)));
			}

			_arrayQuestions.Add(q);
		}
	}

	/// <summary>
	/// Always returns four values, and missing entries stay 0: for example, values [3,0,1] give
	/// {3,0,1,0}. The JSON must supply at most four values.
	/// </summary>
	int[] GetSchoolPoints(JSONArray array)
    {
		int[] schoolArray = new int[4];
		for(int i = 0; i < array.Count; i++)
        {
			schoolArray[i] = array[i].AsInt;
        }
		return schoolArray;
    }

	public void SetQuestion(int index)
	{
		currentQuestionIndex = index;
		currentQuestion = _arrayQuestions[currentQuestionIndex];
	}

	/// <summary>
	/// Fills the question label and the first four answer buttons, so currentQuestion needs at
	/// least four answers and there must be four buttons. Clearing the selection keeps no button
	/// highlighted.
	/// </summary>
	void UpdateQuestionUI()
	{
		for (int i = 0; i < ANSWERS_COUNT; i++)
		{
			Text_Question.text = currentQuestion.text;
			answerButtons[i].GetComponentInChildren<Text>().text = currentQuestion.arrayAnswers[i].text;
		}
		EventSystem.current.SetSelectedGameObject(null);

		_isContentFadedIn = true;
	}

	/// <summary>
	/// Delays the refresh by a quarter second, so the texts change after the FadeOutIn trigger set
	/// in the same click rather than at once.
	/// </summary>
	private IEnumerator UpdateQuestionUICoroutine()
    {
		yield return new WaitForSeconds(0.25f);

		UpdateQuestionUI();
	}

	void UpdateNavUI()
	{
		EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Adds each school's points over all five stored answers, so every slot must be filled. It
	/// returns the first index that holds the maximum, so ties go to the lower school. For example,
	/// totals {7,9,9,4} give index 1.
	/// </summary>
	int GetSchoolIndexBasedOnSchoolPoints()
    {
		int[] pointsArray = new int[4];
		for(int i = 0; i < QUESTIONS_COUNT; i++)
        {
			for(int j = 0; j < 4; j++)
            {
				pointsArray[j] += _arrayAnswers[i].schoolPoints[j];
            }
        }
		int max = Mathf.Max(pointsArray);
		int index = System.Array.IndexOf(pointsArray, max);
		return index;
	}

	private EState State
	{
		get { return _state; }
		set
		{
			// Setting the same state does nothing. Intro and outro are hidden before the target is
			// shown, but GO_Quiz is never hidden here.
			if (_state == value) return;

			GO_Intro.SetActive(false);
			GO_Outro.SetActive(false);

			if (value == EState.Intro)
			{
				GO_Intro.SetActive(true);
			}
			else if (value == EState.Quiz)
			{
				GO_Quiz.SetActive(true);
			}
			else if (value == EState.Outro)
			{
				
				// GameSetup runs before the character prefab is loaded by Shop.Character.CharID.
				GameSetup();

				GO_Outro.SetActive(true);

				GameObject prefabChar = Resources.Load<GameObject>("Chars/Game/Prefabs/ItemChar_" + Shop.Character.CharID);
				GO_Char = Instantiate(prefabChar, GO_CharSpawnPoint.transform);

				Transform point_bottom = GO_Char.transform.Find("Point_Bottom");
				// Shifts the instance by minus its Point_Bottom offset times 251 while scaling it
				// by 250, which brings that child point close to the spawn point. For example,
				// Point_Bottom at (0, -0.5) gives a local position of (0, 125.5).
				GO_Char.transform.localPosition = new Vector3(point_bottom.localPosition.x * -1f * 251, point_bottom.localPosition.y * -1f * 251, 0);
				GO_Char.transform.localScale = Vector3.one * 250;

				// Stays hidden until OnQuizCharAppeared activates it.
				GO_Char.SetActive(false);

				int schoolIndex = GetSchoolIndexBasedOnSchoolPoints();
				// The school number is one-based: index 2 loads "Logo_SCHOOL_3" and reads
				// _arrayModo[2].
				int schoolNumber = schoolIndex + 1;

				Image_CharSchool.sprite = ManagerResources.Instance.GetSprite_Other("Logo_SCHOOL_" + schoolNumber);
				string text = _arrayModo[schoolNumber - 1];

				Text_SchoolText.text = text.ToUpper();

				PlayerPrefs.SetInt("IsQuizCompleted", 1);
			}

			_state = value;
		}
	}

	private void GameSetup()
	{
		int schoolIndex = GetSchoolIndexBasedOnSchoolPoints();
		int schoolNumber = schoolIndex + 1;

		// Enum.Parse throws unless Schools has a member named SCHOOL_1 to SCHOOL_4 for the
		// computed number.
		_schoolID = (Schools)System.Enum.Parse(typeof(Schools), "SCHOOL_" + schoolNumber);

		// The stored _schoolID is logged later by Trigger_ButtonClick_StartGame.
		ManagerGame.Instance.CreatePlayer(_schoolID);

		Shop.Character.Open();
		Shop.Wand.Open();
		Shop.Spell.Open();
	}

	private bool IsAnsweredAllQuestions
	{
		get
		{
			for (int i = 0; i < _arrayAnswers.Count; i++)
			{
				if(_arrayAnswers[i] == null)
				{
					return false;
				}
			}

			return true;
		}
	}

	public void Trigger_ButtonClick_StartQuiz()
	{
		State = EState.Quiz;

		ManagerSounds.PlayEffect("fx_buttonclick");

		ManagerAnalytics.Analytics_NewDesignEvent("QuizStart");
	}

	public void Trigger_ButtonClick_StartGame()
	{
		ManagerAnalytics.Analytics_NewDesignEvent("QuizFinished:School:" + _schoolID);

		PanelsManager.Instance.OpenMenuPanels();

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	/// <summary>
	/// Overwrites the slot for the current question, so answering the same question again replaces
	/// the earlier choice.
	/// </summary>
	public void Trigger_ButtonClick_ChooseAnswer(int index)
	{
		_arrayAnswers[currentQuestionIndex] = currentQuestion.arrayAnswers[index];

		// After the last question (index 4) the texts refresh at once, since no fade follows;
		// otherwise they refresh after the delay.
		if(currentQuestionIndex == 4)
        {
			UpdateQuestionUI();
		}
        else
        {
			StartCoroutine(UpdateQuestionUICoroutine());
		}

		if(IsAnsweredAllQuestions)
        {
			GO_Quiz.GetComponent<Animator>().SetTrigger("ScaleOut");

			State = EState.Outro;
		}
		else if (currentQuestionIndex < QUESTIONS_COUNT - 1 && !Animator_QuizContent.IsInTransition(0))
		{
			Animator_QuizContent.SetTrigger("FadeOutIn");

			SetQuestion(currentQuestionIndex + 1);
		}

		UpdateNavUI();

		ManagerSounds.PlayEffect("fx_buttonclick");
	}
}
