/*
 * Runs a scripted dialogue as a single step counter: each NextNext call goes to NextStep, which
 * raises step by one and runs the matching case. A case shows a speaker line, hides or shows the
 * dialogue panel, or changes the player, camera, knife and other scene objects. Lines are typed
 * out by a TextPrint coroutine started from ScreenText, and only one typing coroutine is kept at a
 * time. Update advances on the F key only while the panel is shown, so steps that hide it wait for
 * a NextNext call from elsewhere. Steps 55 and 56 call NextNext themselves, so they chain straight
 * through to step 57.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Dialog : MonoBehaviour
{
    /// <summary>
    /// Starts at -1 so the first NextStep raises it to 0 and shows the opening line. Values past 61
    /// match no case and do nothing.
    /// </summary>
    public int step = -1; 
    public string testWord = "гиперизоляция";
    public Text persName, persSpeach;
    public GameObject panelDialog, panelChose, persAvaObj;
    public Sprite persAvaSprite, selfAva, souAva;

    public GameObject canv, player, knife, SOU, finalChair, playerCam, layOut;
    public float transTimer;
    public GameObject cross, menu;
    public AudioClip redKill;
    /// <summary>
    /// Handle of the typing coroutine that is still running, kept so ScreenText can stop it before
    /// starting another.
    /// </summary>
    Coroutine typing;


    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {

        Debug.Log("Диалог стартанул");
        // The avatar sprite set on the image in the scene is stored before any line replaces it.
        persAvaSprite = persAvaObj.GetComponent<Image>().sprite;
        // The canvas is switched on when the component starts, whatever the step is.
        canv.active = true;
    }


    //Установление текста в диалоговую панель
    public void ScreenText(string pers_name, string pers_speach)
    {

        persName.text = pers_name;
        // The coroutine prints characters one at a time; the one still typing the previous line
        // is stopped first, so the new line's text stays.
        if(typing != null)
        {
            StopCoroutine(typing);
        }
        typing = StartCoroutine(TextPrint(pers_speach, 0.01f));
            
        
        // Only these two speaker names switch the avatar; any other name leaves the previous
        // sprite in place.
        if(pers_name == "Соу Хиёри")
        {
            persAvaObj.GetComponent<Image>().sprite = souAva;
        }
        else if(pers_name == "Шин Тсукими")
        {
            persAvaObj.GetComponent<Image>().sprite = selfAva;
        }

    }



    public void NextStep()
    {
        // The counter is raised before the switch, so step always holds the case that was last
        // run.
        step = step + 1;
        switch(step)
        {
            case 0:
                ScreenText("Соу Хиёри", "И вчера мама приготовила мне целый тазик пирожков, вот,.......и..ээ....и пирожки вот, были с капустой и с мясом, вот,.......и мы..и я ыьаыь.........и я съел весь тазик пирожков, вот......и потом, потом у меня случился понос, вот");

                break;
            
            case 1:
                ScreenText("Соу Хиёри", "..и вот, и потом я.....о, ты очнулся!");
                
                break;

            case 2:
                ScreenText("Соу Хиёри", "Ты заставил меня изрядно соскучится, милый Тсукими-кун");
                break;

            case 3:
                ScreenText("Шин Тсукими", "Бл#$!....");
                break;

            case 4:
                ScreenText("Соу Хиёри", "Эй, не так грубо!");
                break;

            case 5:
                ScreenText("Соу Хиёри", "Вообщем-то, не столь важно");
                break;

            case 6:
                ScreenText("Шин Тсукими", "Почему я выгляжу как идиот?");
                break;

            case 7:
                ScreenText("Соу Хиёри", "А ты настырный....вообщем-то, сейчас твоё тело без сознания, а твой разум подключон к....");
                break;

            case 8:
                ScreenText("Соу Хиёри", "Короче, я устал. Сейчас ты находишься в игровой реальности, по совместительству в своих воспоминаниях, где главным являюсь я ");
                break;
            
            case 9:
                ScreenText("Соу Хиёри", "Я могу делать с тобой что пожелаю, понимаешь о чём я?");
                break;

            case 10:
                ScreenText("Шин Тсукими", "*Вы пытаетесь задушить себя, но всё тщетно*");
                break;

            case 11:
                ScreenText("Соу Хиёри", "Не полусится, Тсукими-кун. Твоё тело не имеет материальности, поэтому, убить тебя могут вещи, соответствующие нужной материальности, или чё там...., короче, я сам не понял");
                break;


            case 12:
                ScreenText("Шин Тсукими", "Не смей меня называть так....Что ты хочешь от-");
                break;

            case 13:
                ScreenText("Соу Хиёри", "Прошу, убей меня");
                break;

            case 14:
                ScreenText("Шин Тсукими", "Ты совсем не в уме?....Звучит как мольба....");
                break;

            case 15:
                ScreenText("Шин Тсукими", "Эй, где ты?");
                break;

            case 16:
                ScreenText("Шин Тсукими", "......");
                break;

            case 17:
                // Steps 17, 20, 22, 38 and 41 only hide the panel; the next step that has a line
                // turns it back on.
                panelDialog.active = false;
                break;

            case 18:
                panelDialog.active = true;
                ScreenText("Шин Тсукими", "По-моему, я что-то слышал....");
                break;

            case 19:
                ScreenText("Шин Тсукими", "Двери по прежнему закрыты, мне нужно найти способ, как открыть их");
                break;

            case 20:
                panelDialog.active = false;
                break;

            case 21:
                panelDialog.active = true;
                ScreenText("Шин Тсукими", "Надеюсь, что теперь я могу свалить отсюда.");
                break;

            case 22:
                panelDialog.active = false;
                break;

            case 23:
                panelDialog.active = true;
                ScreenText("Шин Тсукими", "Куда делось это зелёное чучело....Меня начинает пугать это место.");
                break;

            case 24:
                ScreenText("Соу Хиёри", "Рыбачат как-то психи в унитазе и заходит санитар. -Как ваши дела, товарищи? Спрашивает он, наблюдая за ними. -Клюёт! Отвачают они хором.");
                break;

            case 25:
                ScreenText("Шин Тсукими", "Заткнись уже, идиот!");
                break;

            case 26:
                ScreenText("Соу Хиёри", "Санитар записывает в блокнот, что нужно продлить срок лечащимся. Он замечает одного молчащего и спрашивает у него: -Товарищ, а у вас клюёт?");
                break;
            
            case 27:
                ScreenText("Шин Тсукими", "ааааааааааааааааааААААААААААААААААААААААААААААААА");
                break;

            case 28:
                ScreenText("Соу Хиёри", "-Нет. Отвачает псих. Санитар, улыбаясь, пишет в блокнот: 'Выпустить завтра'. На следующий день, псих собирает свои вещи и сопалатники его спрашивают:");
                break;
            
            case 29:
                ScreenText("Шин Тсукими", "Ты *%(#@??");
                break;

            case 30:
                ScreenText("Соу Хиёри", "-Ты чего? Вчера ж клевало! Тот оборачивается и говорит: -Я что, дурак, чтоб места рыбные выдавать? АХАХАХАХАХАХАХАХОПАПНВНКНВЕАНЕГАЧАГСГНАГНПШНМ");
                break;

            case 31:
                ScreenText("Шин Тсукими", "По-моему, тем психом был именно ты");
                break;

            case 32:
                ScreenText("Соу Хиёри", "АЧКЫНВЕСРМГРЩШНКЫВСПП так вот. Какое моё любимое число, сколько осталось человек после моей смерти и последнее число мого роста");
                break;
            
            case 33:
                ScreenText("Шин Тсукими", "Что?....Твоей смерти?..Что ты-..");
                break;

            case 34:
                ScreenText("Соу Хиёри", "-мнямняямням, это поможет тебе выбраться. У тебя есть три попытки. Ошибёшься-будешь жить у меня на коврике");
                break;

            case 35:
                ScreenText("Шин Тсукими", "Лучше пусть трос оборвётся....");
                break;
            
            case 36:
                ScreenText("Шин Тсукими", "Эй, шалуха, ты где?");
                break;
            
            case 37:
                ScreenText("Шин Тсукими", ".....");
                break;

            case 38:
                panelDialog.active = false;
                break;

            case 39:
                panelDialog.active = true;
                ScreenText("Соу Хиёри", "Не думал, что ты дотянешься до кнопок.");
                break;

            case 40:
                panelDialog.active = true;
                ScreenText("Соу Хиёри", "Чтож, мы скоро встретимся, Шин.");
                // Step 40 keeps the panel on and also turns off the player's flashLight through
                // the Player component.
                player.GetComponent<Player>().flashLight.active = false;
                break;

            case 41:
                panelDialog.active = false;
                break;


            case 42:
                // Starts the chair scene: the layout plays darkOut, the player is blocked and
                // reset through PlayerNormal, and camFly lets the mouse sway the camera through
                // CamControllEffects.
                layOut.GetComponent<Animator>().SetTrigger("darkOut");
                panelDialog.active = true;
                player.GetComponent<Player>().playerBlock = true;
                player.GetComponent<Player>().PlayerNormal();
                playerCam.GetComponent<CamControllEffects>().camFly = true;
                
                ScreenText("Соу Хиёри", "Потолки, потолки, натяжные потолки");
                break;
                
            case 43:
                ScreenText("Шин Тсукими", "Что происходит....");
                break;

            case 44:
                ScreenText("Шин Тсукими", "Почему я привязан к стулу?....Что ты сделал!?");
                break;
            
            case 45:
                ScreenText("Соу Хиёри", "бара бара бара. О, ты очнулся! Я уже успел заскучать. Короче, смотри");
                break;
                
            case 46:
                ScreenText("Шин Тсукими", "Только не анекдоты, умоляю");
                break;

            
            case 47:
                ScreenText("Соу Хиёри", "Фи, какой ты ээ..... как это.... предугадательный?? Ясновидящий....О, вспомнил! Душнила!");
                break;

            case 48:
                ScreenText("Шин Тсукими", "Завали *(:! ?; #^!**&^%#$#%^&%");
                break;

            case 49:
                ScreenText("Соу Хиёри", "Продолжи фразу: Джоджоно кими она боукен...");
                // The cursor and the choice panel are shown only for this question and are hidden
                // again at step 50.
                Cursor.visible = true;
                panelChose.active = true;
                break;

            case 50:
                ScreenText("Соу Хиёри", "МХАХАХАХАХАХА, а ты забавный, Тсукими-кун");
                Cursor.visible = false;
                panelChose.active = false;
                break;

            case 51:
                ScreenText("Шин Тсукими", "Я же тебе сказал, баран! Прекрати меня так звать!");
                break;

            case 52:
                ScreenText("Соу Хиёри", "Ах, мой милый друг, проснись");
                // Ends the mouse sway that started at step 42.
                playerCam.GetComponent<CamControllEffects>().camFly = false;
                break;

            case 53:
                ScreenText("Шин Тсукими", "Что ты несёшь....");
                knife.active = true;
                break;

            case 54:
                // Shows no line, and the panel stays visible, so the next F press runs step 55.
                cross.active = false;
                ChahgeColor();
                layOut.GetComponent<Animator>().SetTrigger("darkIn");
                break;

            case 55:
                // Moves straight on, so one advance from step 54 runs steps 55, 56 and 57 within a
                // single call.
                NextNext();
                break;

            case 56:
                
                panelDialog.active = false;
                // The player is put at the finalChair pose after the darkIn trigger set at step
                // 54.
                player.transform.position = finalChair.transform.position;
                player.transform.rotation = finalChair.transform.rotation;
                knife.active = false;
                NextNext();
                break;

            case 57:
                layOut.GetComponent<Animator>().SetTrigger("darkOut");
                // The camera Animator is switched on before the wakeUp flag is set, so the flag is
                // read by an enabled animator.
                playerCam.GetComponent<Animator>().enabled = true;
                playerCam.GetComponent<Animator>().SetBool("wakeUp", true);
                break;

            case 58:
                // The panel comes back on for the wake-up lines after step 56 hid it during the
                // chain of steps 55 to 57.
                panelDialog.active = true;
                ScreenText("Соу Хиёри", "....вот, и есть теория, что каждый из нас не имеет материальности. Ты-это я, я-это ты. Мы так близки, друг мой!");
                break;

            case 59:
                ScreenText("Соу Хиёри", "Ох, Шин, ты вновь прослушал?");
                break;

            case 60:
                ScreenText("Соу Хиёри", "Ах, ты знаешь, что такое клятва Асунаро?");
                break;

            case 61:
                panelDialog.active = false;
                // Last step with a case: the camera animator gets gameover, and later advances
                // change nothing.
                playerCam.GetComponent<Animator>().SetBool("gameover", true);
                break;
        }
    }


    //Анимация печати в диалоговое окно
    IEnumerator TextPrint(string inputText, float delay)
    {
        
        
        // The loop runs up to Length inclusive, so the last Substring call shows the whole line. A
        // 100-character line takes about 100 waits of 0.01 s, but WaitForSeconds resumes no
        // earlier than the next frame, so at most one character appears per frame.
        for (int i=0; i<=inputText.Length; i++)
            {
                persSpeach.text = inputText.Substring(0, i);
                

            yield return new WaitForSeconds(delay);

            }
        
    }


    /// <summary>
    /// Advances one step as soon as it is started; the wait comes after the step has changed, and
    /// nothing follows it.
    /// </summary>
    IEnumerator Delay(float delay)
    {
        
        NextNext();
        yield return new WaitForSeconds(delay);
    }


    /// <summary>
    /// Entry point used by Update, by steps 55 and 56 and by CamControllEffects.NextEffect; it only
    /// forwards to NextStep.
    /// </summary>
    public void NextNext()
    {
        NextStep();
        
    }

    //Проверка на нажатие кнопки для перехода к следующему предложению
    public void Update()
    {
        // Reads panelDialog.active, so F does nothing while a step has hidden the panel.
        if(Input.GetKeyDown(KeyCode.F) && panelDialog.active)
        {
            
            NextNext();
            

        }
        if(Input.GetKeyDown(KeyCode.O))
        {
            // Sets the counter to 49 so the increment in NextStep lands on case 50, which shows
            // its line and hides the cursor and choice panel.
            step = 49;
            NextNext();
        }

    }


    public void ChahgeColor()
    {

        // The _EMISSION keyword is enabled before the colour is set so that the emission colour
        // takes effect. Reading material gives this renderer its own material instance, so other
        // objects on the shared material stay unchanged.
        SOU.GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
        SOU.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.red);
    }
}
