using System;

namespace Seldevik.Undo
{
    /// <summary>
    /// 기본 Memento 타입.
    /// </summary>
    public abstract class Memento : IMemento
    {
        /// <summary>
        /// Memento 토큰 값.
        /// </summary>
        private Guid token;

        /// <summary>
        /// 후 상태.
        /// </summary>
        public abstract IMemento Execute();

        /// <summary>
        /// 기본 생성자.
        /// </summary>
        protected Memento()
        {

        }

        /// <summary>
        /// 실행 가능여부 반환. 
        /// 프로그램 Undo/Redo 메뉴에서 필요함.
        /// </summary>
        public virtual bool CanExecute()
        {
            // Undo and Redo menus ask this before they enable an entry. Override it when a step
            // can become invalid.
            return true;
        }

        /// <summary>
        /// 동일 Memento 통합.
        /// 가령 키보드 문자열 입력시 연속으로 이루어지는 타이핑작업을 통합하면 실행취소에서 값을 여러파트로 나누지 않고 한번에 실행 할 수 있음.
        /// </summary>
        public virtual bool Merge(IMemento memento)
        {
            // Merging with Nothing always succeeds, because it adds no change. This compares
            // references, so only the shared Nothing instance matches.
            if (memento == Memento.Nothing)
                return true;

            return false;
        }
        
        /// <summary>
        /// Memento 토큰.
        /// </summary>
        Guid IMemento.Token 
        {
            // The token is only reachable through IMemento and defaults to Guid.Empty until it is
            // assigned.
            get { return this.token;  }
            set { this.token = value; }
        }

        /// <summary>
        /// 아무것도 아무작업도 하지않는 빈 Memento.
        /// </summary>
        public static readonly IMemento Nothing = new NothingMemento();

        /// <summary>
        /// 아무 작업도 하지 않는 Memento 구현.
        /// </summary>
        private class NothingMemento : Memento
        {
            /// <summary>
            /// 실행.
            /// </summary>
            public override IMemento Execute()
            {
                // Nothing returns itself, so undoing or redoing it leaves a no-op step in place.
                return this;
            }
        }
    }
}
