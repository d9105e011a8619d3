/// <summary>
/// Builds a ProfessionAsset created by the field initializer, so the constructor only sets its id;
/// behaviors append in call order with duplicates kept.
/// </summary>
public class ProfessionBuilder
{
    private ProfessionAsset _profession = new ProfessionAsset();

    public ProfessionBuilder(string id)
    {
        _profession.id = id;
    }

    public ProfessionBuilder SetName(string name)
    {
        _profession.name = name;
        return this;
    }

    public ProfessionBuilder AddBehavior(AIBehavior behavior)
    {
        _profession.behaviors.Add(behavior);
        return this;
    }

    public ProfessionAsset Build()
    {
        return _profession;
    }
}
