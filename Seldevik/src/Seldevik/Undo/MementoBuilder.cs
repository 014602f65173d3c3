using System.Collections.Generic;

namespace Seldevik.Undo
{
    /// <summary>
    /// Memento 빌더.
    /// </summary>
    public class MementoBuilder
    {
        #region 내부 변수 - 1개

        /// <summary>Memento 객체.</summary>
        private List<IMemento> mements = new List<IMemento>();
        #endregion // 내부 변수 - 1개
        #region 생성자 - 1개
        
        /// <summary>
        /// 기본 생성자.
        /// </summary>
        public MementoBuilder()
        {
            // 할 것이 없다.
        }

        /// <summary>
        /// Memento 추가.
        /// </summary>
        /// <param name="memento">Memento.</param>
        public void Add(IMemento memento)
        {
            // Steps are kept in the order added. Null is not rejected.
            this.mements.Add(memento);
        }
        #endregion // 생성자 - 1개
        #region 메서드 - 1개

        /// <summary>
        /// Memento 반환.
        /// </summary>
        public IMemento GetMemento()
        {
            // 내용이 없으면 
            if (this.mements.Count == 0)
                return Memento.Nothing;
            else if(this.mements.Count == 1) // 내용이 하나면 그 내용 그대로 반환
                return this.mements[0];
            else
                return new CompositeMemento(this.mements); // 여러 개면 인스턴스 생성 후 반환
        }
        #endregion // 메서드 - 1개
        #region 속성 - 1개
        
        /// <summary>
        /// 항목 개수.
        /// </summary>
        public int Count
        {
            // Count 0 makes GetMemento return Memento.Nothing, and count 1 returns the single step
            // unwrapped.
            get { return this.mements.Count; }
        }
        #endregion // 속성 - 1개
    }
}
