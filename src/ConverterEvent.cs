/// <summary>
/// Event types raised about a converter, each carrying the ConvertorData it concerns as a read-only
/// field set at construction. Subclasses mark activation and finishing, and the input-added and
/// output-removed events also carry the FoodConfig that went in or came out.
/// </summary>
public abstract class ConverterEvent : GameEvent
{
    public readonly ConvertorData converter;

    protected ConverterEvent(ConvertorData convertorData)
    {
        converter = convertorData;
    }
}

public class ConverterActivatedEvent : ConverterEvent
{
    public ConverterActivatedEvent(ConvertorData convertorData) : base(convertorData)
    {
    }
}

public class ConverterFinishedEvent : ConverterEvent
{
    public ConverterFinishedEvent(ConvertorData convertorData) : base(convertorData)
    {
    }
}

public class ConverterInputAddedEvent : ConverterEvent
{
    public readonly FoodConfig input;

    public ConverterInputAddedEvent(FoodConfig input, ConvertorData convertorData) : base(convertorData)
    {
        this.input = input;
    }
}

public class ConverterOutputRemovedEvent : ConverterEvent
{
    public readonly FoodConfig output;

    public ConverterOutputRemovedEvent(FoodConfig output, ConvertorData convertorData) : base(convertorData)
    {
        this.output = output;
    }
}
