/*
 * Describes an inventory as a protobuf message with two optional InventorySize sub-messages, one
 * for capacity and one for current size, plus a flag for new items. Copying, equality, hashing,
 * encoding and merging treat a null sub-message or a false flag as absent, so it is neither
 * written nor merged. WriteTo emits the fields in number order, and CalculateSize must give
 * exactly the byte count WriteTo produces. The stream overload of MergeFrom is the decoding path,
 * and the static Parser's factory supplies the empty instance it fills.
 */
using Google.Protobuf;
using System;

public sealed class InventoryDescription : IMessage<InventoryDescription>
{
    public const int CapacityFieldNumber = 1;
    private InventorySize capacity_;

    public const int CurrentSizeFieldNumber = 2;
    private InventorySize currentSize_;

    public const int HasNewItemsFieldNumber = 3;
    private bool hasNewItems_;

    public InventoryDescription()
    {
    }

    public InventoryDescription(InventoryDescription other): this()
    {
        Capacity = other.capacity_ != null ? other.Capacity.Clone() : null;
        CurrentSize = other.currentSize_ != null ? other.CurrentSize.Clone() : null;
        // The flag is a plain bool, so it is assigned directly, while the sub-messages above are
        // cloned.
        hasNewItems_ = other.hasNewItems_;
    }

    public static MessageParser<InventoryDescription> Parser { get { return _parser; } }

    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        // Index 28 is a position in ResponseReflection's message list and has to match it.
        get { return ResponseReflection.Descriptor.MessageTypes[28]; }
    }

    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    public InventoryDescription Clone()
    {
        return new InventoryDescription(this);
    }

    public InventorySize Capacity
    {
        get { return capacity_; }
        set { capacity_ = value; }
    }

    public InventorySize CurrentSize
    {
        get { return currentSize_; }
        set { currentSize_ = value; }
    }

    public bool HasNewItems
    {
        get { return hasNewItems_; }
        set { hasNewItems_ = value; }
    }

    public override bool Equals(object other)
    {
        return Equals(other as InventoryDescription);
    }

    public bool Equals(InventoryDescription other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!object.Equals(Capacity, other.Capacity))
        {
            return false;
        }
        if (!object.Equals(CurrentSize, other.CurrentSize))
        {
            return false;
        }
        if (HasNewItems != other.HasNewItems)
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (capacity_ != null)
        {
            hash ^= Capacity.GetHashCode();
        }
        if (currentSize_ != null)
        {
            hash ^= CurrentSize.GetHashCode();
        }
        // False is skipped, so a default flag adds nothing, just as absent sub-messages leave the
        // hash at its starting value of 1.
        if (HasNewItems != false)
        {
            hash ^= HasNewItems.GetHashCode();
        }
        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        if(capacity_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Capacity);
        }
        if (currentSize_ != null)
        {
            // Tag 18 is field 2, length-delimited; tag 24 below is field 3 with the varint wire
            // type.
            output.WriteRawTag(18);
            output.WriteMessage(CurrentSize);
        }
        if (HasNewItems != false)
        {
            output.WriteRawTag(24);
            output.WriteBool(HasNewItems);
        }
    }

    public int CalculateSize()
    {
        int size = 0;
        if (capacity_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(Capacity);
        }
        if (currentSize_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(CurrentSize);
        }
        if (HasNewItems != false)
        {
            // One tag byte plus one byte for the encoded bool, so a true flag always costs 2.
            size += 2;
        }
        return size;
    }

    public void MergeFrom(InventoryDescription other)
    {
        if (other == null)
        {
            return;
        }
        // Sub-messages are merged field by field rather than replaced; an empty target first gets
        // a fresh InventorySize so there is something to merge into.
        if(other.capacity_ != null)
        {
            if(capacity_ == null)
            {
                capacity_ = new InventorySize();
            }
            Capacity.MergeFrom(other.Capacity);
        }
        if(other.currentSize_ != null)
        {
            if(currentSize_ == null)
            {
                currentSize_ = new InventorySize();
            }
            CurrentSize.MergeFrom(other.CurrentSize);
        }
        // A false flag in the source never clears a true one. For example, true merged with false
        // stays true, while false merged with true becomes true.
        if(other.HasNewItems != false)
        {
            HasNewItems = other.HasNewItems;
        }
    }

    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop; any unlisted tag is
        // skipped, so unknown fields do not stop decoding.
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                default:
                    input.SkipLastField();
                    break;
                case 10:
                    {
                        if(capacity_ == null)
                        {
                            capacity_ = new InventorySize();
                        }
                        input.ReadMessage(capacity_);
                    }
                    break;
                case 18:
                    {
                        if(currentSize_ == null)
                        {
                            currentSize_ = new InventorySize();
                        }
                        input.ReadMessage(currentSize_);
                    }
                    break;
                case 24:
                    {
                        // A later field-3 record overwrites an earlier one, so the last value read
                        // wins.
                        HasNewItems = input.ReadBool();
                    }
                    break;
            }
        }
    }

    private static readonly MessageParser<InventoryDescription> _parser = new MessageParser<InventoryDescription>(() => new InventoryDescription());
}
