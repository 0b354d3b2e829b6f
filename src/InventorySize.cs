/*
 * Holds one 32-bit integer as a protobuf message, used by InventoryDescription for both its
 * capacity and its current size. Zero is treated as the unset default throughout. It is not
 * written and adds nothing to the size or hash, and a zero source does not overwrite a value
 * during a merge.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;

public sealed class InventorySize : IMessage<InventorySize>
{
    public const int ValueFieldNumber = 1;
    private int value_;
    public InventorySize()
    {
    }

    public InventorySize(InventorySize other): this()
    {
        value_ = other.value_;
    }

    public static MessageParser<InventorySize> Parser { get { return _parser; } }

    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        get { return ResponseReflection.Descriptor.MessageTypes[29]; }
    }

    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    public InventorySize Clone()
    {
        return new InventorySize(this);
    }

    public int Value
    {
        get { return value_; }
        set { value_ = value; }
    }

    public override bool Equals(object other)
    {
        return Equals(other as InventorySize);
    }

    public bool Equals(InventorySize other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Value != other.Value)
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = 1;
        // Zero leaves the hash at 1, the same as for an empty message.
        if (Value != 0)
        {
            hash ^= Value.GetHashCode();
        }
        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        if (Value != 0)
        {
            // Tag 8 is field 1 with the varint wire type ((1 << 3) | 0).
            output.WriteRawTag(8);
            output.WriteInt32(Value);
        }
    }

    public int CalculateSize()
    {
        int size = 0;
        if (Value != 0)
        {
            // One tag byte plus the varint length. For example, 300 takes two varint bytes, so the
            // field costs 3; a negative value takes ten varint bytes.
            size += 1 + CodedOutputStream.ComputeInt32Size(Value);
        }
        return size;
    }

    public void MergeFrom(InventorySize other)
    {
        if (other == null)
        {
            return;
        }
        // A zero in the source leaves the current value unchanged, so merging cannot reset it to
        // 0.
        if (other.Value != 0)
        {
            Value = other.Value;
        }
    }

    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                    {
                        // Repeated field-1 records overwrite each other, and the last one read is
                        // kept.
                        Value = input.ReadInt32();
                    }
                    break;
            }
        }
    }

    private static readonly MessageParser<InventorySize> _parser = new MessageParser<InventorySize>(() => new InventorySize());
}
