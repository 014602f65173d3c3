using Seldevik.ComponentModel;

namespace Seldevik.PGM.Models
{
    public abstract class PatternEntity : ObservableObject, IEntity
    {
        private IEntityOwner? fr;
        [LocalizedCategory(nameof(Uid.FileAttribute))]
        [LocalizedDescription(nameof(Uid.Description_Owner))]
        [LocalizedDisplayName(nameof(Uid.Owner))]
        public IEntityOwner Owner
        {
            // Returns null until an owner is assigned; the null-forgiving operator only silences
            // the compiler and adds no runtime check.
            get => fr!;
            internal set
            {
                // Reference equality skips assigning the same owner again.
                if (fr == value)
                {
                    return;
                }

                fr = value;
            }
        }

        IEntityOwner IEntity.Owner => Owner;

        protected PatternEntity()
        {
        }
    }
}
