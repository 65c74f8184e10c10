/*
 * Connects the scene's dropdown and three buttons, found by tag, to a WorldManager. Init must run
 * after WorldManager.Init, because the dropdown entries are built from the keys of its rules
 * dictionary. OnRuleSelect maps the chosen entry's text back to a rule through those keys. The
 * speed buttons change the repeat interval in seconds, so speeding up shortens it and slowing down
 * lengthens it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameOfLife
{
    public class LifeGUI : MonoBehaviour
    {
        private Dropdown ruleDropDown;

        private Button startStopButton;
        private Button speedUpButton;
        private Button slowDownButton;

        public WorldManager worldManager;

        public void Init(WorldManager worldManager)
        {
            this.worldManager = worldManager;

            ruleDropDown = GameObject.FindGameObjectWithTag("GUI").GetComponent<Dropdown>();

            // Entries follow the dictionary's enumeration order, and each entry's text is exactly
            // a rules key, so the lookup in OnRuleSelect finds the rule again.
            List<Dropdown.OptionData> optionsData = new List<Dropdown.OptionData>();

            foreach (var val in worldManager.rules)
            {
                var optionData = new Dropdown.OptionData();

                optionData.text = val.Key;

                optionsData.Add(optionData);
            }

            ruleDropDown.options = optionsData;
            // The listener ignores the index it is given and reads the dropdown's current value in
            // OnRuleSelect instead.
            ruleDropDown.onValueChanged.AddListener(e => OnRuleSelect(ruleDropDown));

            startStopButton = GameObject.FindGameObjectWithTag("StartStop").GetComponent<Button>();
            speedUpButton = GameObject.FindGameObjectWithTag("SpeedUp").GetComponent<Button>();
            slowDownButton = GameObject.FindGameObjectWithTag("SlowDown").GetComponent<Button>();

            startStopButton.onClick.AddListener(() => { OnStartStopClick(); });
            speedUpButton.onClick.AddListener(() => { OnSpeedUpClick(); });
            slowDownButton.onClick.AddListener(() => { OnSlowDownClick(); });
        }

        private void OnRuleSelect(Dropdown change)
        {
            worldManager.selectedRule = worldManager.rules[change.options[change.value].text];
        }

        private void OnStartStopClick()
        {
            worldManager.ToggleTime();
        }

        private void OnSpeedUpClick()
        {
            var currentSpeed = worldManager.GetSpeed();

            // From the default 0.1 one click gives 0.05, and the next click is refused because
            // 0.05 minus 0.05 falls below the threshold. This keeps the interval above zero.
            if (currentSpeed - 0.05 >= 0.000001)
            {
                worldManager.UpdateTimeSpeed(currentSpeed - 0.05f);
            }
        }

        private void OnSlowDownClick()
        {
            // Adds 0.05 seconds per click, with no upper limit.
            worldManager.UpdateTimeSpeed(worldManager.GetSpeed() + 0.05f);
        }
    }
}
