using System;

/// <summary>
/// Saved state of one colonist. A new record (a colonist joining) starts rested, fed, warm and
/// sound, with the skills of its character, standing idle at the given spot.
/// </summary>
[Serializable]
public class PlayerData {

    /// <summary>The colonists; the names are the keys of SaveData.players and of the dialogs.</summary>
    public enum CharacterTypes {
        Anna,
        Desmond,
        Jacob,
        John,
        Juliett,
        Kate,
        Mark,
        Richard
    }

    public bool isDead;
    public float currentPositionX;
    public float currentPositionY;
    public bool faceLeft;
    public float bodyTemp;
    public float eatLevel;
    public float restLevel;
    public float symmetryLevel;
    public string currentAnimation;
    public bool currentAnimLoop;
    public float currentAnimTime;
    public string indoorSkin;
    public bool isHealing;
    public float woodSkill;
    public float foodSkill;
    public float electroSkill;
    public float batterySkill;
    public float woodCount;
    public float foodCount;
    public float electroCount;
    public Player.Action currentAction;
    public Player.Action lastAction;
    public int dialogIndex;

    /// <summary>For the save file reader.</summary>
    public PlayerData() {
    }

    public PlayerData(CharacterTypes type, float positionX, float positionY, bool faceLeft, Player.Action action) {
        currentPositionX = positionX;
        currentPositionY = positionY;
        this.faceLeft = faceLeft;
        currentAction = action;
        lastAction = Player.Action.Wait;
        bodyTemp = 1f;
        eatLevel = 1f;
        restLevel = 1f;
        currentAnimation = "idle_1";
        currentAnimLoop = true;
        indoorSkin = "indoor";

        // Skills (wood, food, electro, battery): everyone can do a little of each trade and
        // excels at one; only Mark and Richard know the battery at the start.
        switch (type) {
            case CharacterTypes.Mark:
                SetSkills(0.4f, 0.3f, 0.5f, 0.8f);
                break;
            case CharacterTypes.Richard:
                SetSkills(0.5f, 0.3f, 0.9f, 0.3f);
                break;
            case CharacterTypes.Anna:
                SetSkills(0.3f, 0.8f, 0.3f, 0f);
                break;
            case CharacterTypes.Desmond:
                SetSkills(0.8f, 0.3f, 0.4f, 0f);
                break;
            case CharacterTypes.Jacob:
                SetSkills(0.7f, 0.4f, 0.3f, 0f);
                break;
            case CharacterTypes.John:
                SetSkills(0.4f, 0.3f, 0.7f, 0f);
                break;
            case CharacterTypes.Juliett:
                SetSkills(0.3f, 0.7f, 0.4f, 0f);
                break;
            case CharacterTypes.Kate:
                SetSkills(0.5f, 0.5f, 0.5f, 0f);
                break;
        }
    }

    void SetSkills(float wood, float food, float electro, float battery) {
        woodSkill = wood;
        foodSkill = food;
        electroSkill = electro;
        batterySkill = battery;
    }
}
