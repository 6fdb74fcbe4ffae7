/*
 * Runs the standalone settings panel: key bindings, screen resolution, full-screen mode, audio
 * volume and audio on/off. OnPanelCreate loads saved values from ChartManager, using defaults for
 * empty ones, builds the resolution list, wires toggles and the slider, then hides the panel.
 * Clicking a key button selects it and blanks its label. OnGUI then writes the next key pressed
 * into that label unless another button already shows it. The button labels and screen fields are
 * the working state that SaveControlSetting and ApplyScreenSetting store through ChartManager.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class UIPanelStandaloneSetting : UIPanelExtension
{
   
    public UIToggleRoot toggleRootLeftSide;
    public GameObject[] Views;
    public UIListView screenView;
    public Text currenSelectScreenInfo;
    public UIToggleRoot toggleRootFullScreen;
    /// <summary>
    /// The resolution chosen in the panel, applied only by ApplyScreenSetting.
    /// </summary>
    int screenHeight;
    int screenWidth;
    bool isFullScreen;
    private KeyCode defaultLeftKeyCode=KeyCode.A;
    private KeyCode defaultRightKeyCode=KeyCode.D;
    private KeyCode defaultThrowBombCode=KeyCode.I;
    private KeyCode defaultJumpKeyCode=KeyCode.J;
    private float defaultVolume=0.3f;
    public Button buttonLeft;
    public Button buttonRight;
    public Button buttonThrowBombCode;
    public Button buttonJump;
    /// <summary>
    /// The key button waiting for a key press, or null until one is clicked.
    /// </summary>
    private Button currentSelectButton=null;
    public Slider slider;

    public UIToggleRoot toggleRootAudio;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Each key button, when clicked, restores a default on the previously selected button if
        // its label was blank. It then moves the highlight and clears its own label to await a
        // key.
        buttonLeft.onClick.AddListener(() =>
        {
            UpdateButtonStatus(buttonLeft);
            currentSelectButton = buttonLeft;
            buttonLeft.GetComponentInChildren<Text>().text = string.Empty;
        });
        buttonRight.onClick.AddListener(() =>
        {
            UpdateButtonStatus(buttonRight);
            currentSelectButton = buttonRight;
            buttonRight.GetComponentInChildren<Text>().text = string.Empty;
        });
        buttonThrowBombCode.onClick.AddListener(() =>
        {
            UpdateButtonStatus(buttonThrowBombCode);
            currentSelectButton = buttonThrowBombCode;
            buttonThrowBombCode.GetComponentInChildren<Text>().text = string.Empty;
        });
        buttonJump.onClick.AddListener(() =>
        {
            UpdateButtonStatus(buttonJump);
            currentSelectButton = buttonJump;
            buttonJump.GetComponentInChildren<Text>().text = string.Empty;
        });
        string leftKeyCode=ChartManager.Instance.GetSetingValue("set_key_Left");
        string rightKeyCode=ChartManager.Instance.GetSetingValue("set_key_Right");
        string bombcode=ChartManager.Instance.GetSetingValue("set_key_Bomb");
        string jumpcode=ChartManager.Instance.GetSetingValue("set_key_Jump");
        // An empty saved value falls back to the default key name. For example, no saved left key
        // shows "A".
        buttonLeft.GetComponentInChildren<Text>().text = leftKeyCode == string.Empty ? defaultLeftKeyCode.ToString() : leftKeyCode;
        buttonRight.GetComponentInChildren<Text>().text = rightKeyCode == string.Empty ? defaultRightKeyCode.ToString(): rightKeyCode;
        buttonThrowBombCode.GetComponentInChildren<Text>().text =bombcode==string.Empty?defaultThrowBombCode.ToString():bombcode;
        buttonJump.GetComponentInChildren<Text>().text = jumpcode ==string.Empty?defaultJumpKeyCode.ToString():jumpcode;
        string savedScreen = ChartManager.Instance.GetSetingValue("set_screen");
        string set_screen=savedScreen == string.Empty ? "1920 x 1080" : savedScreen;
        
        // The saved text is split at "x" and each side trimmed, so "1920 x 1080" gives width 1920
        // and height 1080.
        string[] screenInfo = set_screen.Split('x');
        screenWidth = Int32.Parse(screenInfo[0].Trim());
        screenHeight = Int32.Parse(screenInfo[1].Trim());
        
        currenSelectScreenInfo.text = screenWidth + " x " + screenHeight;
        string savedFullScreen = ChartManager.Instance.GetSetingValue("set_isFullScreen");
        // With no saved value, full screen is used.
        isFullScreen =  bool.Parse(savedFullScreen == string.Empty ?"true":savedFullScreen);
        int index = 0;
        foreach (var item in Screen.resolutions)
        {
            // Only resolutions at least about 16:9 wide are listed. 1920/1080 is about 1.778 and
            // passes, while 1280/1024 is 1.25 and is skipped.
            if (((float) item.width / item.height)<1.76f)
            {
                continue;
            }
            Button btnItem = screenView.AddItem().GetComponent<Button>();
            btnItem.GetComponentInChildren<Text>().text = item.ToString();
            SetSelectScreenButtonEvent(item, btnItem, index);
            index++;
        }
        // The resolution list starts hidden, and picking an entry hides it again.
        screenView.transform.parent.gameObject.SetActive(false);
        // Toggle 1 means full screen and toggle 0 means windowed.
        toggleRootFullScreen.SetToggleIndex(isFullScreen ? 1 : 0);
        //--全屏/窗口化
        toggleRootFullScreen.SetToggleSelect((i) => { isFullScreen = (i == 1); });
        //音量
        slider.onValueChanged.AddListener((v) =>
        {
            // Each slider change sets the volume and saves it at once.
            AudioManager.Instance.SetAudioVolume(v);
            ChartManager.Instance.PutAndSaveSetingValue("set_volume",string.Empty+v);
        });
        
        toggleRootAudio.SetToggleSelect((i) =>
        {
            // Toggle 0 turns audio on and toggle 1 turns it off.
            AudioManager.Instance.SetAudioStatus(i==0);
        });
        string volume = ChartManager.Instance.GetSetingValue("set_volume");
        // An empty saved volume uses 0.3. The value goes both to the audio source and to the
        // slider.
        float volumeValue = volume == string.Empty ? defaultVolume : float.Parse(volume);
        AudioManager.Instance.asource.volume =volumeValue ;
        slider.value =volumeValue ;
        string audioSetting = ChartManager.Instance.GetSetingValue("audio_set");
        // The saved audio on/off state is applied before the toggle index is set from
        // AudioManager.audioStauts, so the toggle shows the state in use.
        if (audioSetting!= string.Empty)
        {
            AudioManager.Instance.SetAudioStatus(bool.Parse(audioSetting));
        }
        toggleRootAudio.SetToggleIndex(AudioManager.audioStauts?0:1);
        // Hides every view except the last. The SelectToggle(0) call below then shows view 0 only.
        for (int i = 0; i < Views.Length-1; i++)
        {
            Views[i].SetActive(false);
           
        }
        
        toggleRootLeftSide.SetToggleSelect((i) =>
        {
            for (int j = 0; j < Views.Length; j++)
            {
                
                Views[j].SetActive(j == i);
               
            }
        });
        toggleRootLeftSide.SelectToggle(0);
        // The panel ends creation hidden.
        gameObject.SetActive(false);
    }

    public void SetSelectScreenButtonEvent(Resolution resolution,Button button,int index)
    {
        // A click hides the list, shows the chosen size and stores it in the fields, without
        // applying it.
        button.onClick.AddListener(() =>
        {
            screenView.transform.parent.gameObject.SetActive(false);
            currenSelectScreenInfo.text = resolution.width + " x " + resolution.height;
            screenWidth = resolution.width;
            screenHeight = resolution.height;
        });
    }

    /// <summary>
    /// Moves the highlight to the newly clicked key button and puts the default back on the
    /// previous one if it was left blank.
    /// </summary>
    public void UpdateButtonStatus(Button button)
    {
        if (null!=currentSelectButton)
        {
            CheckAndSetDefaultKey();
            // The highlight is the alpha of the child "Image": 0 hides it and 1 shows it.
            currentSelectButton.transform.Find("Image").GetComponent<Image>().color=new Color(1, 1, 1,0);
        }
        button.transform.Find("Image").GetComponent<Image>().color=new Color(1, 1, 1,1);
        
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        toggleRootLeftSide.SelectToggle(0);
        // Fills in the default for any key label that was left blank.
        CheckAndSetDefaultKey();
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }
    
    void OnGUI()
    {
        // Keys are read in OnGUI from Event.current, which gives the exact KeyCode. Key events
        // without a code are ignored.
        if (Input.anyKeyDown)
        {
            Event e = Event.current;
            if (e.isKey&&e.keyCode!=KeyCode.None)
            {
                OnKeyClick(e.keyCode);
            }
        }

       
    }

    private void OnKeyClick(KeyCode key)
    {
        // Escape and Return are never bound. A key already shown on any of the four buttons is
        // refused, and the selected label stays as it is.
        if (null != currentSelectButton&&key!=KeyCode.Escape&&key!=KeyCode.Return)
        {
            if (!CheckKeyExsit(key))
            {
       
                currentSelectButton.GetComponentInChildren<Text>().text = key.ToString();
            }
        }
        
    }

    private bool CheckKeyExsit(KeyCode key)
    {
        bool exists = false;
        // Compares the key name with all four labels, including the selected button's own.
        if (key.ToString()== buttonLeft.GetComponentInChildren<Text>().text)
        {
            exists=true;
        }
        if (key.ToString()== buttonRight.GetComponentInChildren<Text>().text)
        {
            exists=true;
        }
        if (key.ToString()== buttonThrowBombCode.GetComponentInChildren<Text>().text)
        {
            exists=true;
        }
        if (key.ToString()== buttonJump.GetComponentInChildren<Text>().text)
        {
            exists=true;
        }
    
        return exists;
    }

    private void CheckAndSetDefaultKey()
    {
        // Puts the default key name into any empty label, such as the selected button's label
        // before a key is pressed.
        if (string.Empty== buttonLeft.GetComponentInChildren<Text>().text)
        {
            buttonLeft.GetComponentInChildren<Text>().text = defaultLeftKeyCode.ToString();
        }
        if (string.Empty== buttonRight.GetComponentInChildren<Text>().text)
        {
            buttonRight.GetComponentInChildren<Text>().text = defaultRightKeyCode.ToString();
        }
        if (string.Empty== buttonThrowBombCode.GetComponentInChildren<Text>().text)
        {
            buttonThrowBombCode.GetComponentInChildren<Text>().text = defaultThrowBombCode.ToString();
        }
        if (string.Empty== buttonJump.GetComponentInChildren<Text>().text)
        {
            buttonJump.GetComponentInChildren<Text>().text = defaultJumpKeyCode.ToString();
        }
    }

    public void ReStoreDefaultControlSetting()
    {
         // Resets the labels only. Nothing is stored until SaveControlSetting runs.
         buttonLeft.GetComponentInChildren<Text>().text=defaultLeftKeyCode.ToString();
         buttonRight.GetComponentInChildren<Text>().text=defaultRightKeyCode.ToString();
         buttonThrowBombCode.GetComponentInChildren<Text>().text=defaultThrowBombCode.ToString();
         buttonJump.GetComponentInChildren<Text>().text=defaultJumpKeyCode.ToString();
    }
    public void SaveControlSetting()
    {
        CheckAndSetDefaultKey();
        // Each label is stored as a key name under its set_key_ entry, then SaveUserLoaclSet
        // writes the settings out.
        ChartManager.Instance.PutSetingValue("set_key_Left",buttonLeft.GetComponentInChildren<Text>().text==string.Empty?defaultLeftKeyCode.ToString():buttonLeft.GetComponentInChildren<Text>().text);
        ChartManager.Instance.PutSetingValue("set_key_Right",buttonRight.GetComponentInChildren<Text>().text==string.Empty?defaultRightKeyCode.ToString():buttonRight.GetComponentInChildren<Text>().text);
        ChartManager.Instance.PutSetingValue("set_key_Bomb",buttonThrowBombCode.GetComponentInChildren<Text>().text==string.Empty?defaultThrowBombCode.ToString():buttonThrowBombCode.GetComponentInChildren<Text>().text);
        ChartManager.Instance.PutSetingValue("set_key_Jump",buttonJump.GetComponentInChildren<Text>().text==string.Empty?defaultJumpKeyCode.ToString():buttonJump.GetComponentInChildren<Text>().text);
        ChartManager.Instance.SaveUserLoaclSet();
        UITipsWindow.Instance.ShowDialog("保存成功",true);
    }

    public void ApplyScreenSetting()
    {
        // The resolution and mode take effect now. The size is stored as "W x H" text, the format
        // OnPanelCreate parses, and the flag as "True" or "False".
        Screen.SetResolution(screenWidth,screenHeight, isFullScreen);
        ChartManager.Instance.PutSetingValue("set_screen", screenWidth + " x " + screenHeight);
        ChartManager.Instance.PutSetingValue("set_isFullScreen", isFullScreen+string.Empty);
        ChartManager.Instance.SaveUserLoaclSet();
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
