using System.Collections.Generic;

public class QuadPool
{
    public delegate void QuadIntializer(Quad quad);

    private QuadIntializer _initializer;

    private List<Quad> _quadList = new List<Quad>();

    public QuadPool(QuadIntializer intializer = null)
    {
        _initializer = intializer;
    }

    private Quad CreateQuad()
    {
        Quad quad = new Quad();
        if (_initializer != null)
        {
            _initializer(quad);
        }

        return quad;
    }

    public void PreAlloc(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Quad quad = CreateQuad();
            quad.GameObject.SetActive(false);
            _quadList.Add(quad);
        }
    }
}
