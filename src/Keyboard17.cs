/*
 * Builds an on-screen keyboard at runtime and feeds its keys into whichever InputField is active,
 * then acts on OK according to GB.keyboard_tip: login, register, create level, rename level or
 * duplicate level. The CreateButtons methods each consume ButtonsName[count] and advance count, so
 * they must be called in key order. Login and registration run as coroutines that query a server
 * by URL, with a version check before login, and report results through SendMessage popups. Level
 * commands work on extensionless files under persistentDataPath/levels, each with a .jpg
 * screenshot beside it, while Update filters the active field's text every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text.RegularExpressions;
using UnityEngine.Networking;

public class Keyboard17 : MonoBehaviour {

    /// <summary>
    /// Static, so every instance shares it; the create-level branch refreshes it from the settings
    /// file and writes it back, and a successful login stores GB.Login in it before asking message
    /// to save settings.
    /// </summary>
    public static SettingsClass SettingsJSON = new SettingsClass();

    /// <summary>
    /// Receiver for the popup, blur, login-button and save-settings messages.
    /// </summary>
    public GameObject message;
    // кнопки клавиатуры
    private List<GameObject> Buttons = new List<GameObject>(); // список кнопок клавиатуры 1
    public GameObject KeyboardGroup;                           // родитель кнопок 1
    /// <summary>
    /// Index equals count when keys are built: 0–9 digits, 10–19, 20–28 and 29–35 letter rows, 36
    /// SHIFT, 37 DEL, 38 CANCEL, 39 OK, 40 space, 41 @ and 42 dot; the row breaks in CreateButtons
    /// at counts 9, 19 and 28 follow this layout.
    /// </summary>
    private string[] ButtonsName = {"1","2","3","4","5","6","7","8","9","0",
                                    "Q","W","E","R","T","Y","U","I","O","P",
                                    "A","S","D","F","G","H","J","K","L",
                                    "Z","X","C","V","B","N","M","SHIFT","DEL",
                                    "CANCEL","OK"," ","@","."};
    // поля ввода
    public InputField[] field; // массив полей ввода для логина пароля и создания уровня
    /// <summary>
    /// Target of every key press and of the Update filter; Start sets it to field[0], so field must
    /// not be empty.
    /// </summary>
    public InputField active_field; // поле, выделенное в данный момент

    /// <summary>
    /// Shared index into Buttons and ButtonsName; each CreateButtons method reads it and then adds
    /// one.
    /// </summary>
    private int count = 0; // порядковый номер кнопки
    /// <summary>
    /// Starts at (0,0) rather than PosStart; PosStart.x only takes effect at row breaks and for the
    /// wide keys.
    /// </summary>
    private Vector2 Pos; // для расположения
    public Vector2 PosStart; // для расположения при создании
    /// <summary>
    /// x is the step between keys and y the step between rows, and both are also added as an offset
    /// to every placed key.
    /// </summary>
    public Vector2 WeightHeight; // высота и ширина клавиатуры
    /// <summary>
    /// ShiftButton moves it 0 to 1, then 1 to 2 and straight back to 0, so between presses it is
    /// only ever 0 or 1.
    /// </summary>
    private int ShiftTrue=0; // переключатель обычные/заглавные символы

    // добавление буквы в поле ввода
    public void EnterText(string textB)
    {
        // если ShiftTrue==0 символы в нижнем регистре
        if (ShiftTrue == 0){
             // Labels in ButtonsName are uppercase, so with shift off they are lowered here;
             // space, @ and dot are unaffected.
             textB = textB.ToLower(); // текст в нижний регистр
        }
        active_field.text += textB; // добавление буквы в поле ввода
    }
    public void SelectField(InputField fieldNew)
    {
        active_field = fieldNew;// выделить поле на которое нажали
    }
    // кнопка Delete, удаляет последнюю букву
    public void DeleteText()
    {
        // Without this guard, Remove(-1) on an empty string would throw
        // ArgumentOutOfRangeException.
        if (active_field.text.Length!=0){
            active_field.text = active_field.text.Remove(active_field.text.Length - 1); 
        }
    }
   /// <summary>
   /// Turns spaces in the active field into underscores and compares the result with the names of
   /// files that have no dot in the levels folder, so "My Level" matches a file "My_Level" but
   /// never "My_Level.jpg". Directory.GetFiles throws DirectoryNotFoundException if that folder
   /// does not exist.
   /// </summary>
   bool LevelExists()
	{
        bool found = false;
        // имя уровня так, как оно сохраняется в файле
        string nDisplay = Regex.Replace(active_field.text, " ", "_");
        // список файлов 
        string[] files = Directory.GetFiles(Application.persistentDataPath+"/levels");
        foreach (string s in files)
        {
            // формируем имя файла
            string fileN = Path.GetFileName(s);
            // если имя файла без скриншота
            if (!fileN.Contains("."))
            {
                if (nDisplay == Path.GetFileName(s))
                {
                    print("sovpalo");
                    found = true;
                }
            }
        }
    	return found;
    }
	
	// кнопка OK
	// сохраняем в GB.LevelName имя уровня
	// удаляем клавиатуру
    public void ok_keyboard()
    {
		
            // Stores the text as typed, without the space-to-underscore conversion that OkText
            // applies for create level.
            GB.LevelName = active_field.text; // сохраняем имя уровня
            KeyboardGroup.SetActive(false); // и удаляем клавиатуру
        
    }
    /// <summary>
    /// Waits for the request, then compares the whole body exactly: "true" hides the keyboard,
    /// copies GB.Login into SettingsJSON and asks message to show the login button and save;
    /// "false" clears the stored credentials and shows a popup. Any other body does nothing.
    /// </summary>
    IEnumerator name_log(string url){
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null){
            if (www.text == "true"){
                KeyboardGroup.SetActive(false);
                SettingsJSON.login = GB.Login;
                message.SendMessage("LoginButton_show");
                message.SendMessage("SaveSetting");
            }
            if (www.text == "false"){
                GB.Login= string.Empty;
                GB.password= string.Empty;
                print("Log false");
                message.SendMessage("show_popup", new object[] { "Invalid Login. Try again...", string.Empty,"okay",string.Empty });                 
            }
           
        }else{
            // Reachability is checked only after a failure, to choose which popup text to show.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Debug.Log ("Error. Check internet connection!");
                message.SendMessage("show_popup", new object[] { "No Internet connection :(", string.Empty,"okay",string.Empty });                 
            }else{
                message.SendMessage("show_popup", new object[] { "There was a problem communicating with servers. Try again later", string.Empty,"okay",string.Empty });                 
                Debug.Log("ERROR: " + www.error);
            }
        }
    }
    /// <summary>
    /// A body of "false" is taken as the name being free: the credentials are stored and name_log
    /// starts at once with the same values; "true" reports the name as taken.
    /// </summary>
    IEnumerator name_reg(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
             Debug.Log("text: " + www.text);
            if (www.text == "false")
            {
                print("Reg ok");
                GB.Login=field[0].text;
                GB.password=field[2].text;
                
			    // Update turns underscores in the fields into spaces, so converting spaces back
			    // here makes a typed space and a typed underscore reach the server the same way;
			    // other characters go into the query string as they are.
			    string nLogin = Regex.Replace(field[0].text, " ", "_");
                string nPass = Regex.Replace(field[2].text, " ", "_");
                StartCoroutine (name_log ("http://game-server.example/dr2/login.php?n="+nLogin+"&p="+nPass));
            }
            if(www.text=="true")
            {
                print("Reg false");
                SendMessage("show_popup", new object[] { "This Username is already taken", string.Empty,"okay",string.Empty });                 
            }
           
        }else{
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Debug.Log ("Error. Check internet connection!");
                SendMessage("show_popup", new object[] { "No Internet connection :(", string.Empty,"okay",string.Empty });                 
            }else{
                SendMessage("show_popup", new object[] { "There was a problem communicating with servers. Try again later", string.Empty,"okay",string.Empty });                 
                Debug.Log("ERROR: " + www.error);
            }
        }
        

    }
    /// <summary>
    /// Expects at least four fields; fewer would throw IndexOutOfRangeException.
    /// </summary>
    public void ResetField(){
        field[0].text=string.Empty;
        field[1].text=string.Empty;
        field[2].text=string.Empty;
        field[3].text=string.Empty;
    }
    /// <summary>
    /// Shows the stored credentials in the fields and starts the version check, which logs in with
    /// GB.Login and GB.password.
    /// </summary>
    public void LoginStart(){
        field[0].text=GB.Login;
        field[1].text=GB.password;
        string nLogin = Regex.Replace(GB.Login, " ", "_");
        string nPass = Regex.Replace(GB.password, " ", "_");
        StartCoroutine (Getv ("http://game-server.example/dr2/getv.php?"));
    }
    // проверка версии перед входом
    IEnumerator Getv(string url)
    { WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            // int.Parse throws FormatException on a non-numeric body, which ends the coroutine; a
            // reply of 16 or less goes on to login, while 17 or more clears the credentials and
            // shows the update popup.
            int version = int.Parse(www.text);
            if (version<=16){
                string nLogin = Regex.Replace(GB.Login, " ", "_");
                string nPass = Regex.Replace(GB.password, " ", "_");
                StartCoroutine (name_log ("http://game-server.example/dr2/login.php?n="+nLogin+"&p="+nPass));
            }else{
                GB.Login=string.Empty;
                GB.password=string.Empty;
                Debug.Log("You will not be able to use the online features, please update the game");
                message.SendMessage("show_popup", new object[] { "You will not be able to use the online features, please update the game", string.Empty,"okay",string.Empty });                 
            }
        }else{
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Debug.Log ("Error. Check internet connection!");
                message.SendMessage("show_popup", new object[] { "No Internet connection :(", string.Empty,"okay",string.Empty });                 
            }else{
                message.SendMessage("show_popup", new object[] { "There was a problem communicating with servers. Try again later", string.Empty,"okay",string.Empty });                 
                Debug.Log("ERROR: " + www.error);
            }
        }
    }
    /// <summary>
    /// GB.keyboard_tip is not changed in this method, so at most one of the branches below runs.
    /// </summary>
    public void OkText()
    {
        // получение  декстур имя пароль
        if (GB.keyboard_tip == "login"){
                // For login, field[1] holds the password; in register mode field[1] is the email
                // and field[2] and field[3] hold the password and its confirmation.
                GB.Login=field[0].text;
                GB.password=field[1].text;
                StartCoroutine (Getv ("http://game-server.example/dr2/getv.php?"));
        }
        if (GB.keyboard_tip == "register"){
            // проверки
            if (field[0].text.Length > 2){
                if (field[1].text.Length > 4 && field[1].text.Contains("@")){
                 if (field[2].text == field[3].text && field[2].text.Length > 4 && field[3].text.Length > 4){
                     // Takes the first Toggle under KeyboardGroup and sends its state as t=1 or
                     // t=0.
                     Toggle TogleAds = KeyboardGroup.GetComponentInChildren<Toggle>();
                     int adsOn=0;
                     if (TogleAds.isOn){
                         adsOn=1;
                     }
                    string nLogin = Regex.Replace(field[0].text, " ", "_");
                    string nPass = Regex.Replace(field[2].text, " ", "_");
                    StartCoroutine(name_reg("http://game-server.example/dr2/nick_r.php?n="+nLogin+"&m="+field[1].text+"&p="+nPass+"&t="+adsOn));
                    
               
                 }else{
                     SendMessage("show_popup", new object[] { "The passwords do not match", string.Empty,"okay",string.Empty });   
                 }
            
                }else{
                    SendMessage("show_popup", new object[] { "The email address is invalid", string.Empty,"okay",string.Empty });   
                }
            }else{
                SendMessage("show_popup", new object[] { "The Username must contain more than two characters", string.Empty,"okay",string.Empty });   
            }
        }
        
        // получение имени уровня создание
         if (GB.keyboard_tip == "create level"){
            // The length check reads field[0] while the name is taken from active_field.
            if (field[0].text.Length > 2){
			    string nDisplay = Regex.Replace(active_field.text, " ", "_");
                GB.LevelName = nDisplay; // сохраняем имя уровня
                KeyboardGroup.SetActive(false); // и удаляем клавиатуру
                message.SendMessage("Delete_blur");
                //    создание миникарты
                string json_settings = File.ReadAllText(Application.persistentDataPath+"/settings"); // читаем файл настроек
                // FromJsonOverwrite changes only the members present in the JSON and keeps the
                // rest of SettingsJSON.
                JsonUtility.FromJsonOverwrite(json_settings, SettingsJSON); // заносим данные из файла в класс
                // help_editor set to 0 means the editor help has not been shown: it is set to 1,
                // saved, and help_menu is sent, so the help appears once.
                if (SettingsJSON.help_editor==0){  
                    SettingsJSON.help_editor=1;
                    string json_settings_2 = JsonUtility.ToJson(SettingsJSON);
                    File.WriteAllText(Application.persistentDataPath+"/settings", json_settings_2);
                    SendMessage("help_menu");
                }
        
            }else{
                SendMessage("show_popup", new object[] { "The level name must contain more than two characters", string.Empty,"okay",string.Empty });   
            }	
        }
        // переименование уровня
        if (GB.keyboard_tip == "rename level"){
            // запоминаем новое имя
            string nDisplay = Regex.Replace(active_field.text, " ", "_");
            // This case hides the keyboard but does not return; both later checks require a
            // changed name, so nothing else happens.
            if (nDisplay == GB.LevelName)
            {
                SendMessage("show_popup", new object[] { "You have not changed the name of the level", string.Empty,"okay",string.Empty });  
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
            }
            bool exists = LevelExists();
            // если переименование не в тот же файл
            print("rename ok" + GB.LevelName + " ff" + exists);
            if (exists == true && nDisplay!=GB.LevelName){
                // This branch only shows a confirmation popup with no and yes buttons; it moves no
                // files.
                SendMessage("show_popup", new object[] { "Are you sure want to overwrite level with the same name?", "no",string.Empty,"yes" });
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
            }
            if (exists == false && nDisplay != GB.LevelName)
            {
                print("rename" + exists);
                // читаем файлы
                string sourcePath = Application.persistentDataPath + "/levels/" + GB.LevelName; // файл для переименования
                string sourceImagePath = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg"; // скриншот для переименования
                // запоминаем новое имя
                GB.LevelName = nDisplay;
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
                // переименованием
                string newPath = Application.persistentDataPath + "/levels/" + GB.LevelName;
                string newImagePath = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
                // move sourcefile to newfile
                File.Move(sourcePath, newPath);   // переименование файла уровня
                File.Move(sourceImagePath, newImagePath);    //и скриншота
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
                message.SendMessage("Delete_blur");
            }
        }
        // дублирование
        if (GB.keyboard_tip == "duplicate level"){
            // запоминаем новое имя
            string nDisplay = Regex.Replace(active_field.text, " ", "_");
            // When the name is unchanged and that level file exists, exists is true and nDisplay
            // equals GB.LevelName, so neither branch below runs.
            if (nDisplay == GB.LevelName){
                SendMessage("show_popup", new object[] { "You have not changed the name of the level", string.Empty,"okay",string.Empty });  
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
            }
            bool exists = LevelExists();
            if (exists == true && nDisplay != GB.LevelName){
                SendMessage("show_popup", new object[] { "Are you sure want to overwrite level with the same name?", "no",string.Empty,"yes" });
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
            }
            if (exists == false) {
                print("duplicate");
                // читаем файлы
                string sourcePath = Application.persistentDataPath + "/levels/" + GB.LevelName; // файл для копирования
                string sourceImagePath = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg"; // скриншот для копирования
                // запоминаем новое имя
                GB.LevelName = nDisplay;
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
                // дублирование файла
                string newPath = Application.persistentDataPath + "/levels/" + GB.LevelName;
                string newImagePath = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
                // copy sourcefile to newfile
                File.Copy(sourcePath, newPath);    // копирование файла уровня
                File.Copy(sourceImagePath, newImagePath);    //и скриншота
                KeyboardGroup.SetActive(false);// и удаляем клавиатуру
                message.SendMessage("Delete_blur");
            }
        }
    }
	
	// кнопка отмена
	// удаляет клавиатуру
    public void CancelText()
    {
        // Create level leaves through exit_level on this object; the other listed modes only close
        // the keyboard, and any unlisted mode does nothing.
        if (GB.keyboard_tip=="create level"){
            SendMessage("exit_level");
        }
        if (GB.keyboard_tip=="rename level" || GB.keyboard_tip=="duplicate level" || GB.keyboard_tip=="register" || GB.keyboard_tip=="login")
        {
            KeyboardGroup.SetActive(false);// и удаляем клавиатуру
            message.SendMessage("Delete_blur");
        }
    }
    // кнопка Shift, переключение между обычными и заглавными буквами
    public void ShiftButton(Button sButton)
    {
        // Example: first press gives 1 and paints the button red; second press gives 2, paints it
        // white and resets to 0.
        ShiftTrue += 1;
        if (ShiftTrue == 1)
        {
             ColorBlock cb = sButton.colors;
             // ColorBlock is a struct, so the changed copy has to be assigned back to
             // sButton.colors to take effect.
             cb.normalColor = new Color32(255, 0, 0, 255);
             cb.highlightedColor = new Color32(255, 0, 0, 255);
             sButton.colors = cb;
        }
        if (ShiftTrue == 2)
        {
             ColorBlock cb = sButton.colors;
             cb.normalColor = new Color32(255, 255, 255, 255); 
             cb.highlightedColor = new Color32(255, 255, 255, 255);
            sButton.colors = cb;
            ShiftTrue = 0;
        }
    }
    // создание кнопок на клавиатуре цифры и буквы
    public void CreateButtons()
    {
        // Each key is placed at Pos plus WeightHeight, and Pos.x then moves one key right. With
        // WeightHeight (100,80), after count 9 Pos.x returns to PosStart.x and Pos.y drops 80; the
        // next rows start half a key and then one and a half keys further right.
        Buttons.Add(Instantiate(Resources.Load("Sprites/ButtonKey")) as GameObject);// создаем кнопки клавиатуры
        RectTransform rect = Buttons[count].GetComponent<RectTransform>();
        // SetParent keeps world scale by default, so localScale is set back to 1 afterwards.
        Buttons[count].transform.SetParent(KeyboardGroup.transform); // родитель созданных кнопок
        rect.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);// позиция кнопок
        Buttons[count].transform.localScale = new Vector3(1, 1, 1);
        // назначаем буквы кнопкам
        Text[] keyTexts = Buttons[count].transform.GetComponentsInChildren<Text>();
        keyTexts[0].text = ButtonsName[count];// букву заносим в текст кнопки
        Buttons[count].name = keyTexts[0].text; // и в имя кнопки
        // события добавление буквы в поле ввода
        Button GoButton = Buttons[count].GetComponent<Button>();
        // The listener reads the button's label when clicked and passes it to EnterText.
        GoButton.onClick.AddListener(()=>{EnterText(keyTexts[0].text);});
        // позиции кнопок
        Pos.x += WeightHeight.x;
        if (count == 9)
        {
            Pos.x = PosStart.x;
            Pos.y -= WeightHeight.y;;
        }
        if (count == 19)
        {
            Pos.x = PosStart.x + WeightHeight.x * 0.5f;
            Pos.y -= WeightHeight.y;;
        }
        if (count == 28)
        {
            Pos.x = PosStart.x + WeightHeight.x + WeightHeight.x * 0.5f;
            Pos.y -= WeightHeight.y;
        }
        count += 1;
    }
    // создание кнопок большие кнопки без букв
    public void CreateButtons2()
    {
        // Builds SHIFT (count 36) and DEL (count 37) from a wider prefab. Only x is overridden
        // with fixed offsets; Pos.y is not changed, so these keys share the y of the last letter
        // row, and other counts get no listener.
        Buttons.Add(Instantiate(Resources.Load("Sprites/ButtonKey2")) as GameObject);// создаем кнопки клавиатуры
        RectTransform rect = Buttons[count].GetComponent<RectTransform>();
        Buttons[count].transform.SetParent(KeyboardGroup.transform);// родитель созданных кнопок
        rect.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);// позиция кнопок
        Buttons[count].transform.localScale = new Vector3(1, 1, 1);
        // назначаем буквы кнопкам
        Text[] keyTexts = Buttons[count].transform.GetComponentsInChildren<Text>();
        keyTexts[0].text = ButtonsName[count];// букву заносим в текст кнопки
        Buttons[count].name = keyTexts[0].text;// и в имя кнопки
        // события добавление буквы в поле ввода
        Button GoButton = Buttons[count].GetComponent<Button>();
        // позиции кнопок в зависимости от номера
        Pos.x = PosStart.x + 9;
        if (count==36){
            Pos.x = PosStart.x + WeightHeight.x + 33.5f;
            rect.anchoredPosition3D = new Vector3(Pos.x,rect.anchoredPosition3D.y,0);
            GoButton.onClick.AddListener(()=>{ShiftButton(GoButton); });
        }
        if (count == 37)
        {
            Pos.x = PosStart.x + 1316.5f;
            rect.anchoredPosition3D = new Vector3(Pos.x,rect.anchoredPosition3D.y,0);
            GoButton.onClick.AddListener(DeleteText);
        }
        count += 1;
    }
    // создание кнопок большие кнопки без букв и текст на клавиатуре
    public void CreateButtons3()
    {
        // разные кнопки по счету
        if (count==40){
            // Count 40, the space bar, uses the ButtonKey4 prefab; CANCEL and OK use ButtonKey3.
            Buttons.Add(Instantiate(Resources.Load("Sprites/ButtonKey4")) as GameObject);
        }else{
            Buttons.Add(Instantiate(Resources.Load("Sprites/ButtonKey3")) as GameObject);
        }
        RectTransform rect = Buttons[count].GetComponent<RectTransform>(); 
        Buttons[count].transform.SetParent(KeyboardGroup.transform);// родитель созданных кнопок
        rect.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);// позиция кнопок
        Buttons[count].transform.localScale = new Vector3(1, 1, 1);
        // назначаем буквы кнопкам
        Text[] keyTexts = Buttons[count].transform.GetComponentsInChildren<Text>();
        keyTexts[0].text = ButtonsName[count];// букву заносим в текст кнопки
        Buttons[count].name = keyTexts[0].text;// и в имя кнопки
        // события на кнопки клавиатуры
        Button GoButton = Buttons[count].GetComponent<Button>();
        // позиции кнопок в зависимости от номера
        Pos.x = PosStart.x + 9;
        // CANCEL is wired to CancelText, OK to OkText and the space bar to EnterText, each at a
        // fixed x offset from PosStart.
        if (count==38){
            Pos.x = PosStart.x + WeightHeight.x + 71.5f;
            rect.anchoredPosition3D = new Vector3(Pos.x,rect.anchoredPosition3D.y,0);
            GoButton.onClick.AddListener(CancelText);
        }
        if (count == 39){
            Pos.x = PosStart.x + 1278.5f;
            rect.anchoredPosition3D = new Vector3(Pos.x,rect.anchoredPosition3D.y,0);
            GoButton.onClick.AddListener(OkText);
        }
         if (count == 40){
            Pos.x = PosStart.x + 743f;
            rect.anchoredPosition3D = new Vector3(Pos.x,rect.anchoredPosition3D.y,0);
            GoButton.onClick.AddListener(()=>{EnterText(keyTexts[0].text);});
        }
        count += 1;
    }
    
        // создание кнопок большие кнопки без букв и текст на клавиатуре
    // спец буквы
    public void CreateButtons4()
    {
        // Builds the @ and dot keys at counts 41 and 42; like the letters, they type their own
        // label.
        Buttons.Add(Instantiate(Resources.Load("Sprites/ButtonKey")) as GameObject);
        RectTransform rect = Buttons[count].GetComponent<RectTransform>(); 
        Buttons[count].transform.SetParent(KeyboardGroup.transform);// родитель созданных кнопок
        rect.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);// позиция кнопок
        Buttons[count].transform.localScale = new Vector3(1, 1, 1);
        // назначаем буквы кнопкам
        Text[] keyTexts = Buttons[count].transform.GetComponentsInChildren<Text>();
        keyTexts[0].text = ButtonsName[count];// букву заносим в текст кнопки
        Buttons[count].name = keyTexts[0].text;// и в имя кнопки
        // события на кнопки клавиатуры
        Button GoButton = Buttons[count].GetComponent<Button>();
        GoButton.onClick.AddListener(()=>{EnterText(keyTexts[0].text);});
        // позиции кнопок в зависимости от номера
        Pos.x = PosStart.x + 9;
        if (count==41){
            Pos.x = PosStart.x + WeightHeight.x + 278;
            rect.anchoredPosition3D = new Vector3(Pos.x,rect.anchoredPosition3D.y,0);
        }
        if (count==42){
            Pos.x = PosStart.x + 1071f;
            rect.anchoredPosition3D = new Vector3(Pos.x,rect.anchoredPosition3D.y,0);
        }
        count += 1;
    }
	
    void Start()
    {
        // Update reads active_field every frame, so it must be set before the first Update.
        active_field = field[0];
    }
    // поставить фокус на поле ввода
    void SelKeyboard()
    {
        // Select followed by ActivateInputField gives the field focus and starts text editing.
        active_field.Select();
        active_field.ActivateInputField();
    }
    // значение поля ввода до открытия клавиатуры
	public void TipKeyboard()
	{
		// Fills in the current name so the unchanged-name checks in OkText have something to
		// compare against; a stored "My_Level" shows as "My Level" after the next Update and
		// becomes "My_Level" again in OkText.
		if (GB.keyboard_tip == "rename level" || GB.keyboard_tip=="duplicate level"){
            active_field.text = GB.LevelName; // сохраняем имя уровня
        }
	}
    void Update () {
        // The field named Mail keeps letters, digits, @, dot and underscore; other fields keep
        // letters, digits, spaces and underscores, then turn underscores into spaces, so "a-b_c!"
        // becomes "ab c".
        if (active_field.name == "Mail"){
            // разрешение ввода букв цифр и знаков '_', '.', '@'
           active_field.text = Regex.Replace(active_field.text, "[^a-zA-Z0-9@._]", string.Empty);
        }else{
            //  разрешение ввода букв, цифр, _=пробел
		    active_field.text = Regex.Replace(active_field.text, @"[^a-zA-Z0-9 _]", string.Empty);
            // замена _ на пробел
            active_field.text = Regex.Replace(active_field.text, "_", " ");
        }
	}
}
