public interface IAIPattern
{
    void Init(AIController aiController);

    void Update(float deltaTime);
}
