/*
 * Runs a linear story as numbered beats: NextStep increments the shared step counter, and its
 * switch shows a dialogue line with an avatar, toggles scene objects, moves the player or starts a
 * timed coroutine. A beat moves on in four ways: the F key while the dialogue panel is visible and
 * skipping is allowed, tagged trigger volumes the player walks into, opening all four books, and
 * coroutines that call NextStep themselves after their waits. Dialogue and narration are typed out
 * one character at a time by coroutines. Only the dialogue coroutine is tracked, so a new line can
 * stop it. Each frame a ray from the camera sets the crosshair label and handles E-key use of
 * doors, lamps and books. The beats reach Player, CharacterController and AudioSource on this same
 * GameObject through GetComponent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the scene references set in the Inspector and the story position. Every beat, trigger and
/// interaction in the class reads or writes the shared step counter and the components on this
/// GameObject.
/// </summary>
public class MainEngine : MonoBehaviour {
    public Text persName;
    public Text persSpeach;
    public Text storySpeach;
    public GameObject panelDialog;
    public GameObject panelChose1;
    public GameObject persAvaObj;
    public Sprite persAvaSprite;
    public Sprite selfAva;
    public Sprite angelAva;
    public Sprite angelAvaEvil;
    public Sprite angelAvaGood;
    public Sprite angelAvaOh;
    public Sprite arhangelAva;
    public Sprite arhangelEvil;
    public Sprite arhangelGood;
    public Sprite arhangelOh;
    public Sprite DabiAva;
    public Sprite DabiEvil;
    public Sprite DabiGood;
    public Sprite DabiOh;
    public Sprite reflectionAva;
    public Sprite reflectionEvil;
    public Sprite reflectionGood;
    public Sprite reflectionOh;
    public Sprite youAva;
    public GameObject canv;
    public GameObject SOU;
    public GameObject playerCam;
    public GameObject layOut;
    public Text cross;
    public GameObject crossGo;
    public GameObject menu;
    /// <summary>
    /// Maximum length of the interaction ray cast from the camera each frame. Objects farther away
    /// are neither labelled nor usable with E.
    /// </summary>
    public float rayDist;
    public GameObject nextButt;
    public GameObject box;
    public Sprite[] sprites;
    public Sprite boxClosed;
    public Sprite boxOpened;
    public Sprite boxEmpty;
    public GameObject wings;
    public GameObject nearBad;
    /// <summary>
    /// Camera local position captured in Start, before any beat moves the camera. Step 26 and
    /// TeleportToStairway write it back before turning the camera Animator off, so the view ends at
    /// head height.
    /// </summary>
    public Vector3 playerCamOnHead;
    /// <summary>
    /// Set by the first door opened and never cleared. After one door opens, no object tagged door
    /// responds to E again.
    /// </summary>
    public bool openDoor1;
    public GameObject lamp;
    public GameObject gir;
    public GameObject corridor;
    public GameObject godDoor;
    public GameObject mopRoomTrigger;
    public GameObject mopRoom;
    public GameObject mopRoomOut;
    public GameObject godRoomOut;
    public GameObject angel111;
    public GameObject mop;
    public int mopWork;
    public bool mopWorkComplete;
    public GameObject dirts;
    /// <summary>
    /// Gate for the book pages in Update. It stays false until the teleport started at step 63 sets
    /// it.
    /// </summary>
    public bool bookQuest;
    public GameObject book1;
    public GameObject book2;
    public GameObject book3;
    public GameObject book4;
    /// <summary>
    /// One flag per book page opened. When all four are true, Update starts PostBook and clears
    /// them together.
    /// </summary>
    public bool bookA;
    public bool bookB;
    public bool bookC;
    public bool bookD;
    public bool foundBook;
    public GameObject stairwayEscape;
	/// <summary>
	/// Index of the beat NextStep last played. Starting at -1 makes the first call play case 0.
	/// NextStep increments before it switches, so after a call step equals the case just run.
	/// </summary>
	public int step = -1;
    public GameObject cofePortal;
    public GameObject devil;
    public GameObject ending;
    public GameObject blackBG;
    public AudioClip endingSound;
    public GameObject kafeSound;
    public AudioClip ambient;
    public AudioClip voidSound;
    public GameObject heavenSound;
    public GameObject roomSound;

	public string testWord = "test";
    /// <summary>
    /// While false, F cannot advance the dialogue even with the panel shown. Steps 18 and 20 clear
    /// it during a fade or camera turn, and steps 19 and 21 set it again.
    /// </summary>
    public bool canSkip = true;
    /// <summary>
    /// Handle of the running dialogue typing coroutine, kept so that ScreenText can stop it.
    /// Narration typing is never stored here.
    /// </summary>
    Coroutine typing;

	void Start() {
		// The mop room trigger stays off until step 45 turns it on, so the room cannot be entered
		// earlier in the story.
		mopRoomTrigger.active = false;
		// Records the sprite the avatar renderer starts with.
		persAvaSprite = persAvaObj.GetComponent<SpriteRenderer>().sprite;
        canv.active = true;
        playerCamOnHead = playerCam.transform.localPosition;
	}

    /// <summary>
    /// Narration is typed at 0.03 s per character. StoryTextPrint then advances the story by itself
    /// three seconds after the text is complete, so a narration beat needs no key press.
    /// </summary>
    public void StoryText(string storyText) {        
        StartCoroutine(StoryTextPrint(storyText, 0.03f));
    }

    /// <summary>
    /// Sets the speaker name, restarts the typed line and picks the avatar from the speaker and emo
    /// pair. A speaker or emo that matches nothing below leaves the sprite the avatar already
    /// showed.
    /// </summary>
    public void ScreenText(string pers_name, string emo, string pers_speach) {
        persName.text = pers_name;
        // The line still typing is stopped, so the new line's text stays.
        if (typing != null) {
            StopCoroutine(typing);
        }
        typing = StartCoroutine(TextPrint(pers_speach, 0.01f));
        // The first three speakers get one fixed sprite whatever emo is. The other speakers choose
        // among four sprites by emo.
        switch (pers_name) {
            case "Я":
                persAvaObj.GetComponent<SpriteRenderer>().sprite = youAva;
                break;
            case "Мы":
                persAvaObj.GetComponent<SpriteRenderer>().sprite = selfAva;
                break;
            case "???":
                persAvaObj.GetComponent<SpriteRenderer>().sprite = angelAva;
                break;
            case "Ангел":
                if (emo == "Норм") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = angelAva;
                } else if (emo == "Злой") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = angelAvaEvil;
                } else if (emo == "Добрый") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = angelAvaGood;
                } else if (emo == "Удивление") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = angelAvaOh;
                }
                break;
            case "Даби":
                if (emo == "Норм") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = DabiAva;
                } else if (emo == "Злой") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = DabiEvil;
                } else if (emo == "Добрый") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = DabiGood;
                } else if (emo == "Удивление") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = DabiOh;
                }
                break;
            case "Отражение":
                if (emo == "Норм") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = reflectionAva;
                } else if (emo == "Злой") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = reflectionEvil;
                } else if (emo == "Добрый") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = reflectionGood;
                } else if (emo == "Удивление") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = reflectionOh;
                }
                break;
            case "Кент":
                if (emo == "Норм") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelAva;
                } else if (emo == "Злой") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelEvil;
                } else if (emo == "Добрый") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelGood;
                } else if (emo == "Удивление") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelOh;
                }
                break;
            // This speaker uses the same four sprites as the case above.
            case "Габриэль":
                if (emo == "Норм") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelAva;
                } else if (emo == "Злой") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelEvil;
                } else if (emo == "Добрый") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelGood;
                } else if (emo == "Удивление") {
                    persAvaObj.GetComponent<SpriteRenderer>().sprite = arhangelOh;
                }
                break;
        }
    }

    /// <summary>
    /// Each call moves exactly one beat. Callers include Update on F, OnTriggerEnter, JumpTo,
    /// PostBook, the narration typer and several teleport coroutines. Each call adds its own step,
    /// so two sources firing for one beat skip a beat. A step past 107 matches no case and does
    /// nothing.
    /// </summary>
    public void NextStep() {
        step++;
        switch (step) {
            case 0:
                ScreenText("Мы", "Норм", "....");
                break;
            case 1:
                ScreenText("???", "Норм", "Выбирай.");
                break;
            case 2:
                ScreenText("Мы", "Норм", "Что?");
                break;
            case 3:
                ScreenText("???", "Норм", "Либо ты становишься Серафимом и все твои близкие забывают о тебе, либо ты остаёшься человеком, но они умрут.");
                break;
            case 4:
                ScreenText("Мы", "Норм", "СТОП, ЧЕГО?!");
                break;
            case 5:
                ScreenText("???", "Норм", "5....");
                break;
            case 6:
                ScreenText("Мы", "Норм", "НЕТ, ПОДОЖДИ!");
                break;
            case 7:
                ScreenText("???", "Норм", "4....");
                break;
            case 8:
                ScreenText("Мы", "Норм", "СТОЙ, ЧТО ПРОИСХОДИТ?!");
                break;
            case 9:
                ScreenText("???", "Норм", "3....");
                // The cursor and choice panel are shown and the next button is hidden. panelDialog
                // stays active and canSkip stays true, so F still advances from here.
                Cursor.visible = true;
                panelChose1.active = true;
                nextButt.active = false;
                break;
            case 10:
                // Cases 10 to 13 are the first branch. Stepping into 13 loads a scene, so case 14
                // onward is entered through JumpTo rather than by stepping through 13.
                panelChose1.active = false;
                ScreenText("Мы", "Норм", "Я выбираю смерть соих близких.");
                break;
            case 11:
                ScreenText("???", "Норм", "....");
                break;
            case 12:
                ScreenText("???", "Злой", "Ты мерзкое и ничтожное животное, недостойное жизни. Да покарает тебя воля Божья!");
                break;
            case 13:
                // LoadScene replaces the current scene by name, with the switch taking effect on
                // the next frame.
                SceneManager.LoadScene("Level1test");
                break;
            case 14:
                // Hides the cursor shown at step 9 and closes the choice panel, because this
                // branch is entered by a jump that skips case 10.
                Cursor.visible = false;
                panelChose1.active = false;
                ScreenText("Мы", "Норм", "Я ВЫБИРА СТАТЬ СЕРАФИМОМ!");
                break;
            case 15:
                ScreenText("???", "Норм", "....");
                break;
            case 16:
                ScreenText("???", "Норм", "Коли.");
                // The box is shown closed here, shown open at 17, shown empty at 18 and hidden at
                // 19.
                box.active = true;
                box.GetComponent<SpriteRenderer>().sprite = boxClosed;
                break;
            case 17:
                ScreenText("Мы", "Норм", "Чё? Отец типо?..");
                box.GetComponent<SpriteRenderer>().sprite = boxOpened;
                break;
            case 18:
                // Skipping is blocked while the fade to dark runs. The step waits until NextStep,
                // NextNext or JumpTo is called from somewhere other than the F key.
                canSkip = false;
                ScreenText("Мы", "Норм", "Что со мной? Я не могу двигаться....");
                layOut.GetComponent<Animator>().SetTrigger("lightToDark");
                box.GetComponent<SpriteRenderer>().sprite = boxEmpty;
                break;
            case 19:
                box.active = false;
                // The avatar stays hidden until step 22 brings it back.
                persAvaObj.active = false;
                layOut.GetComponent<Animator>().SetTrigger("darkToLight");
                ScreenText("Мы", "Норм", "....!");
                canSkip = true;
                break;
            case 20:
                canSkip = false;
                wings.active = true;
                // Skipping is blocked again while the camera turns. Step 21 allows it again.
                playerCam.GetComponent<Animator>().SetTrigger("rotateBack");
                ScreenText("Мы", "Норм", "Кажется, это был сон.....");
                break;
            case 21:
                canSkip = true;
                ScreenText("Мы", "Норм", "Кажется, у меня галюцинации..");
                break;
            case 22:
                persAvaObj.active = true;
                ScreenText("???", "Норм", "Вставай и молча иди за мной.");
                break;
            case 23:
                ScreenText("Мы", "Норм", "Нет, это всё же не сон....");
                break;
            case 24:
                ScreenText("Мы", "Норм", "Видимо, мне стоит слушаться и выйти из комнаты.");
                break;
            case 25:
                // This case only starts the fade. The move happens at 26, after F is pressed
                // again.
                layOut.GetComponent<Animator>().SetTrigger("lightToDark");
                break;
            case 26:
                wings.active = false;
                panelDialog.active = false;
				// The CharacterController is disabled around the position change, because an
				// enabled controller keeps its own position and can undo a direct transform move.
				// Every teleport coroutine below moves the player the same way.
				GetComponent<CharacterController>().enabled = false;
                transform.position = nearBad.transform.position;
                playerCam.GetComponent<Animator>().SetTrigger("no");
                playerCam.transform.localPosition = playerCamOnHead;
                layOut.GetComponent<Animator>().SetTrigger("darkToLight");
                // Control returns to the player with the dialogue panel off, so F no longer
                // advances. The next beat has to come from a trigger or a coroutine.
                GetComponent<Player>().playerBlock = false;
				GetComponent<CharacterController>().enabled = true;
                // The camera Animator is turned off only after the head position is restored, so
                // the camera stays where it was put.
                playerCam.GetComponent<Animator>().enabled = false;
                break;
            case 27:
                // Swaps the room loop for the heaven loop by toggling the two sound objects.
                heavenSound.active = true;
                roomSound.active = false;
                GetComponent<Player>().playerBlock = true;
                panelDialog.active = true;
                ScreenText("Мы", "Норм", "....");
                break;
            case 28:
                ScreenText("Мы", "Норм", "Где я?");
                break;
            case 29:
                ScreenText("Кент", "Норм", "....");
                break;
            case 30:
                ScreenText("Мы", "Норм", "Чё молчишь?");
                break;
            case 31:
                ScreenText("Кент", "Норм", "Ах, да, простите....Я..я архангел и я должен, эм.., Я должен вас проводить, и..");
                break;
            case 32:
                ScreenText("Мы", "Норм", "....");
                break;
            case 33:
                ScreenText("Кент", "Норм", "..Вы находитесь в раю и теперь вы являетесь Серафимом.");
                break;
            case 34:
                ScreenText("Мы", "Норм", "Кент.");
                break;
            case 35:
                ScreenText("Кент", "Удивление", "....Что?");
                break;
            case 36:
                ScreenText("Мы", "Норм", "Теперь, ты мой кент.");
                break;
            case 37:
                ScreenText("Кент", "Удивление", "..Это достаточно смущающе..");
                break;
            case 38:
                ScreenText("Кент", "Удивление", "Не суть! Следуйте за мной в комнату бога!");
                break;
            case 39:
                panelDialog.active = false;
                // With the panel off, F is inert here. The next beat comes from a trigger that
                // calls NextStep, such as the god room one.
                PlayerFree();
                break;
            case 40:
                panelDialog.active = true;
                GetComponent<Player>().playerBlock = true;
                ScreenText("Кент", "Норм", "Мы находимся в комнате бога и сейчас я расскажу вам, что здесь происходит и что вам нужно будет делать. ");
                break;
            case 41:
                ScreenText("Кент", "Норм", "Как я и говорил, Серафимов осталось очень мало и теперь, вы - один из них. Бог давно покинул это место, и никто не может связаться с ним.");
                break;
            case 42:
                ScreenText("Кент", "Норм", "Вы можете брать книги в библиотеке Бога и читать что вам угодно.");
                break;
            case 43:
                ScreenText("Кент", "Норм", "Так же, вам запрещено покидать это место. За границами рая находится ад и спуск на землю.");
                break;
            case 44:
                ScreenText("Кент", "Норм", "Вдоль длинного коридора находятся комнаты остальных ангелов. Вход туда запрещён. Есть и служебные комнаты, которые могут тебе понадобиться. В конце коридора большие двери - пыточная для ослушавшихся ангелов.");
                break;
            case 45:
                ScreenText("Кент", "Норм", "Сейчас, займись делом и помоги какому-нибудь ангелу. Теперь, это твоя должность.");
                // Shows the angel and arms the mop room trigger that Start disabled.
                angel111.active = true;
                mopRoomTrigger.active = true;
                break;
            case 46:
                panelDialog.active = false;
                PlayerFree();
                break;
            case 47:
                panelDialog.active = true;
                GetComponent<Player>().playerBlock = true;
                // The avatar is cleared before ScreenText runs. If the speaker name matches no
                // case, no earlier face is left showing.
                persAvaObj.GetComponent<SpriteRenderer>().sprite = null;
                ScreenText("Aнгeл", "Норм", "Найдите кладовую и помогите мне убраться здесь.");
                break;
            case 48:
                panelDialog.active = false;
                PlayerFree();
                break;
            case 49:
                // Detaches the mop and gives it physics and a collider, so it drops into the world
                // as a loose object.
                mop.transform.parent = null;
                panelDialog.active = true;
                GetComponent<Player>().playerBlock = true;
                mop.GetComponent<Rigidbody>().isKinematic = false;
                mop.GetComponent<BoxCollider>().enabled = true;
                ScreenText("Мы", "Норм", "Я разве похожа на служанку, чтобы драить полы?");
                break;
            case 50:
                ScreenText("Мы", "Норм", "Лучше займусь своими делами.");
                break;
            case 51:
                layOut.GetComponent<Animator>().SetTrigger("lightToDark");
                break;
            case 52:
                panelDialog.active = false;
                // Switches from dialogue to narration. Cases 52, 53 and 54 each call StoryText,
                // and each narration advances itself, so the three lines play in a chain and reach
                // 55 with no input. F cannot interfere here, because the panel is off.
                storySpeach.gameObject.active = true;
                mop.active = false;
                StoryText("Проведённое время здесь потеряло свой счёт.");
                break;
            case 53:
                panelDialog.active = false;
                storySpeach.gameObject.active = true;
                StoryText("Жизнь превратилась в скучную рутину за короткий промежуток времени.");
                dirts.active = false;
                break;
            case 54:
                panelDialog.active = false;
                storySpeach.gameObject.active = true;
                StoryText("Не пора ли покончить с этим?");
                break;
            case 55:
                // Dialogue returns: the panel is shown and the narration text is hidden. Cases 56
                // to 62 repeat the same two toggles, which only change anything on the first of
                // them.
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Габриэль", "Норм", "Я предлагаю сбежать.");
                break;
            case 56:
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Мы", "Норм", "?");
                break;
            case 57:
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Габриэль", "Норм", "За побег на землю нам отрубят ноги и сожгут на костре публично.");
                break;
            case 58:
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Габриэль", "Норм", "Нам бы стоило достать побольше информации, чтобы не поднимать жар здесь.");
                break;
            case 59:
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Мы", "Норм", "Горело в раю два сада: яблочный и грушевый. На грушевый пофиг, а яблочный спас.");
                break;
            case 60:
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Габриэль", "Злой", "Так!");
                break;
            case 61:
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Габриэль", "Добрый", "Ладно, это смешно.");
                break;
            case 62:
                panelDialog.active = true;
                storySpeach.gameObject.active = false;
                ScreenText("Габриэль", "Норм", "Так вот, раздобудь по-больше информации в библиотеке бога, когда будет всё готово, то найди меня.");
                break;
            case 63:
                // TeleportToGodRoomOut moves the player and enables bookQuest. The book
                // interactions in Update only respond after this point.
                StartCoroutine(TeleportToGodRoomOut());
                break;
            case 64:
                panelDialog.active = false;
                PlayerFree();
                break;
            case 65:
                GetComponent<Player>().playerBlock = true;
                panelDialog.active = true;
                ScreenText("Мы", "Норм", "Я не нашла ничего нужного..");
                break;
            case 66:
                GetComponent<Player>().playerBlock = true;
                panelDialog.active = true;
                ScreenText("Габриэль", "Норм", "Зато я нашёл, пойдём со мной.");
                break;
            case 67:
                // Fade only. Case 68 teleports after the next F press.
                layOut.GetComponent<Animator>().SetTrigger("lightToDark");
                break;
            case 68:
                // TeleportToStairway advances to case 69 by itself after 5 s, so this case must not
                // advance the step as well.
                StartCoroutine(TeleportToStairway());
                // StartCoroutine runs TeleportToStairway up to its first wait at once, so the
                // player is already at the stairway when these lines run. The player may move
                // during the five seconds before case 69.
                panelDialog.active = false;
                GetComponent<Player>().playerBlock = false;
                break;
            case 69:
                GetComponent<Player>().playerBlock = true;
                panelDialog.active = true;
                ScreenText("Габриэль", "Злой", "Так! Постарайся не отставать и скорее спускайся по лестнице, пока нас не заметили.");
                break;
            case 70:
                // With the panel off, F cannot advance. Another caller of NextStep or NextNext,
                // such as a trigger, has to start case 71.
                GetComponent<Player>().playerBlock = false;
                panelDialog.active = false;
                break;
            case 71:
                panelDialog.active = true;
                ScreenText("Габриэль", "Добрый", "Анекдот!");
                break;
            case 72:
                ScreenText("Габриэль", "Добрый", "Сварил как-то мужик грибной суп. Пробует. Странно. Повернулся к своему псу и спрашивает:");
                break;
            case 73:
                ScreenText("Габриэль", "Добрый", "-Мне кажется я неправильно сварил суп.");
                break;
            case 74:
                ScreenText("Габриэль", "Добрый", "-Ты делал всё по рецепту?");
                break;
            case 75:
                ScreenText("Габриэль", "Добрый", "-Да.");
                break;
            case 76:
                ScreenText("Габриэль", "Добрый", "-Ты добавил всё что нужно поп очереди?");
                break;
            case 77:
                ScreenText("Габриэль", "Добрый", "-Ну да.");
                break;
            case 78:
                ScreenText("Габриэль", "Добрый", "-А с чего ты тогда решил, что он сварен неправильно?");
                break;
            case 79:
                ScreenText("Габриэль", "Добрый", "-Ты раньше не разговаривал.");
                break;
            case 80:
                ScreenText("Мы", "Норм", "....");
                break;
            case 81:
                ScreenText("Габриэль", "Норм", "У тебя странное выражение лица.");
                break;
            case 82:
                ScreenText("Мы", "Норм", "Ладно, это было смешно.");
                break;
            case 83:
                layOut.GetComponent<Animator>().SetTrigger("lightToDark");
                GetComponent<Player>().playerBlock = true;
                // Sets finalScene on Player at the same time as the movement block.
                GetComponent<Player>().finalScene = true;
                break;
            case 84:
                heavenSound.active = false;
                // TeleportToCafe advances to case 85 after 5 s. DevilSpawn then advances to case 86
                // about 11 s later.
                StartCoroutine(TeleportToCafe());
                panelDialog.active = false;
                break;
            case 85:
                StartCoroutine(DevilSpawn());
                break;
            case 86:
                panelDialog.active = true;
                ScreenText("Мы", "Норм", "Ты кто?");
                break;
            case 87:
                ScreenText("Даби", "Норм", "Ты ведь не должна быть здесь, верно?");
                break;
            case 88:
                ScreenText("Мы", "Норм", "Что? Ты вообще о чём?");
                break;
            case 89:
                ScreenText("Даби", "Норм", "Знаешь, в раю пусто без тебя. Ты ведь сбежавший Серафим, так ведь?");
                break;
            case 90:
                ScreenText("Мы", "Норм", "Мальчик, это плохой подкат, иди поучись на ком-то другом.");
                break;
            case 91:
                ScreenText("Даби", "Норм", "Мой отец лишил меня однажды моей души, а у тебя она есть. Совершенно новая, он потратил в тебя достаточно своей божьей благодати.");
                break;
            case 92:
                ScreenText("Мы", "Норм", "Мне пора.");
                break;
            case 93:
                // Silences the cafe sound by setting its volume to zero rather than stopping it.
                kafeSound.GetComponent<AudioSource>().volume = 0;
                ScreenText("Даби", "Норм", "Ты не сможешь уйти.");
                break;
            case 94:
                ScreenText("Даби", "Добрый", "Мне нужна твоя душа.");
                // PlayOneShot layers the ambient clip on this object's AudioSource without
                // replacing its assigned clip.
                GetComponent<AudioSource>().PlayOneShot(ambient);
                break;
            case 95:
                ScreenText("Даби", "Добрый", "Я заберу её сам.");
                break;
            case 96:
                panelDialog.active = false;
                // The dialogue panel is off, so only PlayEndingSound can move the story to 97.
                blackBG.active = true;
                ending.active = true;
                StartCoroutine(PlayEndingSound());
                break;
            case 97:
                panelDialog.active = true;
                blackBG.active = true;
                ending.active = false;
                // The void clip is assigned and looped on the same AudioSource that EndAllGame
                // stops at step 107.
                GetComponent<AudioSource>().clip = voidSound;
                GetComponent<AudioSource>().loop = true;
                GetComponent<AudioSource>().Play();
                ScreenText("Мы", "Норм", "....");
                break;
            case 98:
                ScreenText("Я", "Норм", "....");
                break;
            case 99:
                ScreenText("Мы", "Норм", "Да что здесь происходит?! Кто ты вообще?!");
                break;
            case 100:
                ScreenText("Я", "Норм", "Ну и тупая. Ты вообще ничего не видишь? Я и есть ты.");
                break;
            case 101:
                ScreenText("Мы", "Норм", "И что это значит?!");
                break;
            case 102:
                ScreenText("Я", "Норм", "Пора платить за свои грехи.");
                break;
            case 103:
                ScreenText("Я", "Норм", "Теперь ты обречена на муки. От самой же себя, ирончно?");
                break;
            case 104:
                ScreenText("Я", "Норм", "Мерзко. Не хочу думать что такая дура как ты и есть я.");
                break;
            case 105:
                ScreenText("Я", "Норм", "Мы совсем не похожи. Это теперь не важно. Ты останешься в своём же аду навсегда.");
                break;
            case 106:
                ScreenText("Я", "Норм", "НАВЕЧНО!");
                break;
            case 107:
                panelDialog.active = false;
                blackBG.active = true;
                // Last beat, with no case after it. The panel is hidden and EndAllGame takes over.
                StartCoroutine(EndAllGame());
                break;

        }
    }

	/// <summary>
	/// Types inputText one character per delay. i runs from 0 to Length inclusive, so the first
	/// frame shows an empty string and the last shows the whole line. For "abc" the text goes "",
	/// "a", "ab", "abc" over about four delays. An empty string shows once and the coroutine ends.
	/// </summary>
	private IEnumerator TextPrint(string inputText, float delay) {
		int i = 0;
		
		while (i <= inputText.Length) {
			persSpeach.text = inputText.Substring(0, i);
			yield return new WaitForSeconds(delay);
			i++;
		}
	}

	private IEnumerator StoryTextPrint(string inputText, float delay) {
		
		// Uses the same typing as TextPrint but writes to the narration text. It is not stored in
		// typing, so ScreenText cannot stop it.
		for(int i = 0; i <= inputText.Length; i++) {
			storySpeach.text = inputText.Substring(0, i);
			yield return new WaitForSeconds(delay);
		}
		// The finished line holds for 3 s and then the story advances itself. At 0.03 s per
		// character, a 40-character line gives about 1.2 s of typing plus the 3 s hold.
		yield return new WaitForSeconds(3f);
		NextNext();
	}

	private IEnumerator Delay(float delay) {
		NextNext();
		yield return new WaitForSeconds(delay);		
	}



	/// <summary>
	/// Calls NextStep and does nothing else. Both names are used as advance calls across the class.
	/// </summary>
	public void NextNext() {
		NextStep();
	}

    public void Update() {
		// F advances only while the dialogue panel is visible and canSkip is true. Beats that hide
		// the panel must be advanced by a trigger or a coroutine.
		if(Input.GetKeyDown(KeyCode.F) && panelDialog.active && canSkip) {
			NextNext();
		}
        // The ray starts at the camera and points along its forward axis. Ray normalizes the
        // direction, so only the rayDist passed to Raycast limits how far it reaches.
        Ray ray = new Ray(playerCam.transform.position, playerCam.transform.TransformDirection(Vector3.forward) * rayDist);
        Debug.DrawRay(playerCam.transform.position, playerCam.transform.TransformDirection(Vector3.forward) * rayDist, Color.yellow);
        RaycastHit hit;
        // The return value is ignored. On a miss, hit keeps its default value and its collider is
        // null, which the check below relies on.
        Physics.Raycast(ray, out hit, rayDist);
        if (hit.collider != null) {
            // An object tagged pic puts its GameObject name in the crosshair label.
            if (hit.collider.tag == "pic") {
                cross.text = hit.collider.name;
            } else if (hit.collider.tag == "door") {
                if (Input.GetKeyDown(KeyCode.E) && !openDoor1) {
                    hit.collider.GetComponent<Animator>().SetTrigger("open");
                    openDoor1 = true;
                }
            } else if (hit.collider.tag == "tableLamp") {
                if (Input.GetKeyDown(KeyCode.E)) {
                    // Each E press flips the lamp object on or off.
                    lamp.active = !lamp.active;
                }
            } else if (hit.collider.tag == "gir") {
                if (Input.GetKeyDown(KeyCode.E)) {
                    // Each E press flips the gir object on or off.
                    gir.active = !gir.active;
                }
			} else if (hit.collider.tag == "book") {
				Debug.Log(bookQuest);
				// Book pages open only after bookQuest was set by TeleportToGodRoomOut. Each book sets
				// its own flag and shows its page, and the cursor is shown so the page can be closed
				// with BookClose.
				if (bookQuest && Input.GetKeyDown(KeyCode.E)) {
					if(hit.collider.gameObject.name == "BOOK1") {
						Cursor.visible = true;
						bookA = true;
						book1.active = true;
					}
					if(hit.collider.gameObject.name == "BOOK2") {
						Cursor.visible = true;
						bookB = true;
						book2.active = true;
					}
					if(hit.collider.gameObject.name == "BOOK3") {
						Cursor.visible = true;
						bookC = true;
						book3.active = true;
					}
					if(hit.collider.gameObject.name == "BOOK4") {
						Cursor.visible = true;
						bookD = true;
						book4.active = true;
					}
				}
			} else {
                // Any other tag resets the crosshair to a dot. The door, lamp, gir and book
                // branches leave the label as it was.
                cross.text = ".";
            }
        } else {
            cross.text = ".";
        }
		// When all four books have been read, the step advances 20 s later. All four flags are
		// cleared right away, so neither the next frame nor a book opened again starts another
		// PostBook.
		if(bookA && bookB && bookC && bookD) {
			StartCoroutine(PostBook());
			bookA = false;
			bookB = false;
			bookC = false;
			bookD = false;
		}
    }

    /// <summary>
    /// Each story trigger destroys its own object after firing, so each one advances or teleports
    /// only once.
    /// </summary>
    public void OnTriggerEnter(Collider other) {
        // The fade is also triggered again at the start of Teleport, and Teleport advances the
        // step when it finishes.
        if (other.gameObject.tag == "exit") {
            layOut.GetComponent<Animator>().SetTrigger("lightToDark");
            StartCoroutine(Teleport());
            Destroy(other.gameObject);
        }
		// The god door only plays its opening animation and does not advance the story.
		if(other.gameObject.tag == "god door") {
			godDoor.GetComponent<Animator>().SetTrigger("open");
			Destroy(other.gameObject);
		}
		// Advances one beat directly and then removes the trigger.
		if(other.gameObject.tag == "god room") {
			NextStep();
			Destroy(other.gameObject);
        }
		if(other.gameObject.tag == "angel111") {
			NextStep();
			Destroy(other.gameObject);
        }
		// TeleportToMopRoom fades out, moves the player after 5 s and fades back in 5 s later,
		// without advancing the step.
		if(other.gameObject.tag == "mopRoom") {
			StartCoroutine(TeleportToMopRoom());
			Destroy(other.gameObject);
        }
		// The trip back out of the mop room, which also destroys angel111 once it ends.
		if(other.gameObject.tag == "mopRoomOut") {
			StartCoroutine(TeleportOutOfMopRoom());
			Destroy(other.gameObject);
        }
		if(other.gameObject.tag == "mop") {
			// The mop pickup is removed, and the held mop's active state is flipped.
			Destroy(other.gameObject);
			mop.active = !mop.active;
        }
		// Advances one beat through NextNext and then removes the trigger.
		if(other.gameObject.tag == "jokeTrigger") {
			NextNext();
			Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// Turns on emission for SOU's material and sets it red. The _EMISSION keyword is enabled
    /// first, because with shaders that use it the emission colour shows nothing while the keyword
    /// is off. Reading Renderer.material gives this renderer its own material instance, so other
    /// objects that shared the material keep their colour.
    /// </summary>
    public void ChahgeColor() {
        SOU.GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
        SOU.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.red);

    }

    /// <summary>
    /// The step after previousStep is played. For example, JumpTo(13) sets step to 13 and NextStep
    /// then runs case 14.
    /// </summary>
    public void JumpTo(int previousStep) {
        step = previousStep;
        NextStep();
    }

	/// <summary>
	/// Clears the movement block and re-enables the CharacterController, the pair the player needs
	/// to move again.
	/// </summary>
	public void PlayerFree() {
		GetComponent<Player>().playerBlock = false;
		GetComponent<CharacterController>().enabled = true;
	}

	/// <summary>
	/// Fades to dark, waits 5 s for the fade and moves the player to the corridor, turned to 90
	/// degrees about the vertical axis. It then waits 5 s more, fades back in and advances one
	/// beat, about 10 s after the exit trigger.
	/// </summary>
	private IEnumerator Teleport() {
      layOut.GetComponent<Animator>().SetTrigger("lightToDark");
      yield return new WaitForSeconds(5f);
        GetComponent<CharacterController>().enabled = false;
        transform.position = corridor.transform.position;
        transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        GetComponent<CharacterController>().enabled = true;
        yield return new WaitForSeconds(5f);
      layOut.GetComponent<Animator>().SetTrigger("darkToLight");
      NextStep();
    }

	/// <summary>
	/// Same timing as Teleport, but to the mop room. No beat is advanced, so the story waits for
	/// the next trigger.
	/// </summary>
	private IEnumerator TeleportToMopRoom() {
      layOut.GetComponent<Animator>().SetTrigger("lightToDark");
      yield return new WaitForSeconds(5f);
        GetComponent<CharacterController>().enabled = false;
        transform.position = mopRoom.transform.position;
        transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        GetComponent<CharacterController>().enabled = true;
        yield return new WaitForSeconds(5f);
      layOut.GetComponent<Animator>().SetTrigger("darkToLight");
    }

	/// <summary>
	/// Brings the player back out of the mop room. Destroying angel111 at the end removes the
	/// object that step 45 showed.
	/// </summary>
	private IEnumerator TeleportOutOfMopRoom() {
      layOut.GetComponent<Animator>().SetTrigger("lightToDark");
      yield return new WaitForSeconds(5f);
        GetComponent<CharacterController>().enabled = false;
        transform.position = mopRoomOut.transform.position;
        transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        GetComponent<CharacterController>().enabled = true;
        yield return new WaitForSeconds(5f);
      layOut.GetComponent<Animator>().SetTrigger("darkToLight");
      Destroy(angel111);
    }

	/// <summary>
	/// Moves the player at once, with no leading fade. bookQuest is set before the 5 s wait, so the
	/// books respond as soon as the player arrives. It then fades in without advancing.
	/// </summary>
	private IEnumerator TeleportToGodRoomOut() {
        GetComponent<CharacterController>().enabled = false;
        transform.position = godRoomOut.transform.position;
        transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        GetComponent<CharacterController>().enabled = true;
		bookQuest = true;
        yield return new WaitForSeconds(5f);
      layOut.GetComponent<Animator>().SetTrigger("darkToLight");
    }

	/// <summary>
	/// Moves the player at once and waits 5 s, then fades in and removes the wings. It also
	/// restores the camera to head height and turns the camera Animator off before advancing to
	/// case 69. Setting bookQuest again keeps the book pages usable.
	/// </summary>
	private IEnumerator TeleportToStairway() {
        GetComponent<CharacterController>().enabled = false;
        transform.position = stairwayEscape.transform.position;
        transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        GetComponent<CharacterController>().enabled = true;
		bookQuest = true;
        yield return new WaitForSeconds(5f);
      	layOut.GetComponent<Animator>().SetTrigger("darkToLight");
        wings.active = false;
        playerCam.transform.localPosition = playerCamOnHead;
        playerCam.GetComponent<Animator>().enabled = false;
		NextStep();
    }

	/// <summary>
	/// Moves the player to the cafe portal, taking its full rotation, and sets the Player look
	/// limit to 30. Unlike the other teleports it does not re-enable the CharacterController. The
	/// player has been blocked since step 83.
	/// </summary>
	private IEnumerator TeleportToCafe() {
        GetComponent<CharacterController>().enabled = false;
        transform.position = cofePortal.transform.position;
        transform.rotation = cofePortal.transform.rotation;
        GetComponent<Player>().lookXLimit = 30;
        yield return new WaitForSeconds(5f);
      	layOut.GetComponent<Animator>().SetTrigger("darkToLight");
		NextStep();
    }

	/// <summary>
	/// The devil appears 5 s in, and the story advances 6 s after that.
	/// </summary>
	private IEnumerator DevilSpawn() {
        yield return new WaitForSeconds(5f);
		devil.active = true;
		yield return new WaitForSeconds(6f);
		NextStep();
    }

	/// <summary>
	/// Update starts this once all four book flags are set. The 20 s wait runs whether or not any
	/// page is still open.
	/// </summary>
	private IEnumerator PostBook() {
        yield return new WaitForSeconds(20f);
		NextNext();
    }

	/// <summary>
	/// Hides the cursor and the given page. The flag set in Update stays, so closing a page does
	/// not undo its count toward the four.
	/// </summary>
	public void BookClose(GameObject selfBook) {
		Cursor.visible = false;
		selfBook.active = false;
    }

	/// <summary>
	/// Waits 3 s, plays the ending clip as a one-shot, then waits 10 s before advancing to case 97,
	/// about 13 s after step 96.
	/// </summary>
	private IEnumerator PlayEndingSound() {
        yield return new WaitForSeconds(3f);
		GetComponent<AudioSource>().PlayOneShot(endingSound);
        yield return new WaitForSeconds(10f);
        NextNext();
    }

	/// <summary>
	/// Stops whatever this AudioSource is playing, including the void loop from step 97. After 5 s
	/// it shows the cursor and loads the scene by name.
	/// </summary>
	private IEnumerator EndAllGame() {
        GetComponent<AudioSource>().Stop();
        yield return new WaitForSeconds(5f);
		Cursor.visible = true;
        SceneManager.LoadScene("Level1Test");
    }
}
