public class AIController : ICharacterController
{
    private IAIPattern _aiPattern;

    public NPCData NPCData { get; private set; }
    public int AIType { get; private set; }
    public CharacInfo AIInfo { get; set; }

    public AIController(CharacInfo aiInfo, NPCData npcData)
    {
        AIInfo = aiInfo;
        NPCData = npcData;
        AIType = npcData.AIType;

        // The pattern reads NPCData and AIInfo in Init, so it is made after both are set.
        _aiPattern = new AIPatternFactory().CreateAIPattern(AIType);
        if (_aiPattern != null)
        {
            _aiPattern.Init(this);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (_aiPattern != null)
        {
            _aiPattern.Update(deltaTime);
        }
    }
}
