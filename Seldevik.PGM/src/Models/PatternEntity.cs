/*
 * Base for entities that carry an owner, which is shown with localized property metadata and also
 * exposed through IEntity; only code in the same assembly can set it.
 */
using Seldevik.ComponentModel;

namespace Seldevik.PGM.Models
{
    public abstract class PatternEntity : ObservableObject, IEntity
    {
        private IEntityOwner? owner;
        [LocalizedCategory(nameof(Uid.FileAttribute))]
        [LocalizedDescription(nameof(Uid.Description_Owner))]
        [LocalizedDisplayName(nameof(Uid.Owner))]
        public IEntityOwner Owner
        {
            // Returns null until an owner is set; the ! only silences the nullable warning.
            get => owner!;
            internal set
            {
                if (owner == value)
                {
                    return;
                }

                owner = value;
            }
        }

        IEntityOwner IEntity.Owner => Owner;

        protected PatternEntity()
        {
        }
    }
}
