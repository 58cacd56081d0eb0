/*
 * Defines the contents editor and an empty undo/redo type; the editor stores the model and
 * undo/redo passed to its setters and hands disc type changes straight to the model.
 */
using Bravenia.Model;

namespace Bravenia.Logic.BraveniaApp
{
    public interface IContentsEditor
    {
        void SetContentsModel(ContentsModel contentsModel);
        void SetIUndoRedo(IUndoRedo undoRedo);
        void SetDiscType(DiscType discType);
    }

    /// <summary>
    /// Edits the contents model it is given, recording on the undo/redo it is given.
    /// </summary>
    public class ContentsEditor : IContentsEditor
    {
        private ContentsModel m_contentsModel;
        private IUndoRedo m_undoRedo;

        public void SetContentsModel(ContentsModel contentsModel)
        {
            m_contentsModel = contentsModel;
        }

        public void SetIUndoRedo(IUndoRedo undoRedo)
        {
            m_undoRedo = undoRedo;
        }

        /// <summary>
        /// SetContentsModel must run first; with no model set, m_contentsModel is null and this
        /// call throws NullReferenceException.
        /// </summary>
        public void SetDiscType(DiscType discType)
        {
            m_contentsModel.SetDiscType(discType);
        }
    }

    public interface IUndoRedo
    {
    }

    public class UndoRedo : IUndoRedo
    {
    }
}
