// The start: registers the scenes, loads scene 0 and plays one short run as a player would.
// Every line the game writes through Debug.Log is printed as it goes.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static void Say(string step) => Console.WriteLine("\n> " + step);

    public static void Main()
    {
        // Engine.Load looks up each builder in Engine.scenes by build index, so the builders are
        // registered before the first frame runs.
        Scenes.Register();
        SceneManager.LoadScene(0);
        Say("splash: wait for the privacy panel");
        // Each step runs whole frames of 0.02 s. So 2.1 s gives Math.Round of 105 frames, 2.5 s
        // gives 125, 6.5 s gives 325 and 0.1 s gives 5.
        Engine.Step(2.1f);
        Say("privacy panel shown: " + Scenes.splash.privacyPanel.activeSelf + "; accept");
        Scenes.splash.acceptbtn();
        Engine.Step(2.1f);

        Say("menu: open level selection and play level 1");
        Menus_Script_Handler.msh.playButton();
        Menus_Script_Handler.msh.PlayLevel(1);
        Engine.Step(2.1f);

        var gameplay = Gameplay_Script_Handler.gsh;
        // Scenes.Dialog puts Title at child 0 and Body at child 1, and the Text label is Body's
        // child 0.
        Say("objective: " + gameplay.objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text + "; OK");
        gameplay.Ok_dailoug_pressed();

        Say("drive the " + gameplay.currentPlayer.name + " into the final spot");
        var body = gameplay.currentPlayer.transform.Find("Colliders").GetChild(0).GetComponent<BoxCollider>();
        // Engine runs no physics, so the trigger is raised by hand with the car's Colliders/Body
        // box. totalLevels[1] is level 1, because index 0 is left empty.
        gameplay.totalLevels[1].transform.Find("FinalSpot").gameObject.SendMessage("OnTriggerEnter", body);
        Engine.Step(2.5f);
        Say("meter full; complete camera on: " + gameplay.currentPlayer.GetComponent<RCC_CarControllerV3>().levelCompleteCamera.activeSelf);
        Engine.Step(6.5f);
        Say("complete dialog shown: " + gameplay.level_complete.activeSelf + "; press Next");
        gameplay.next_button_pressed();
        Engine.Step(0.1f);

        Say("unlocked up to level " + PlayerPrefs.GetInt("unlockLevel") + "; scene " + SceneManager.GetActiveScene().buildIndex
            + " loaded with level " + Gameplay_Script_Handler.gsh.selectedLevel_Prefs + " and the " + Gameplay_Script_Handler.gsh.currentPlayer.name);
    }
}
