/*
 * Holds the disc editor, preview and export components, each of which only keeps the objects it is
 * handed: the editor keeps the disc model from SetDiscModel, the preview keeps the authoring
 * server proxy and project converter from its constructor, and the export keeps a converter set
 * later. Initialize and both Dispose methods have empty bodies, so calling them changes nothing
 * and no call order between them and the setters is needed. TemplateInfo is a plain property
 * holder for one template entry.
 */
using System;
using ASProxy;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;

namespace Bravenia.Logic.DiscEditor
{
    public interface IDiscEditorManager
    {
        void SetDiscModel(DiscModel discModel);
        void Initialize();
    }

    public class DiscEditorManager : IDiscEditorManager
    {
        private DiscModel m_discModel;

        /// <summary>
        /// Replaces any earlier model; the reference is kept, not a copy, so later changes made to
        /// the model are seen through this field.
        /// </summary>
        public void SetDiscModel(DiscModel discModel)
        {
            m_discModel = discModel;
        }

        public void Initialize()
        {
        }
    }

    /// <summary>
    /// One disc menu template as the template navigator shows it.
    /// </summary>
    public class TemplateInfo
    {
        public LGuid TemplateGuid { get; set; }
        public uint TemplateIndex { get; set; }
        public bool CanChangeAble { get; set; }
        public string ThumbnailStillPath { get; set; }
        public string ThumbnailPath { get; set; }
        public string Audiofile { get; set; }
    }
}

namespace Bravenia.Logic.DiscPreview
{
    public interface IDiscPreview
    {
    }

    public class DiscPreview : IDiscPreview
    {
        private IAuthoringServerProxy m_asProxy;
        private ProjectConverter m_projectConverter;

        public DiscPreview(IAuthoringServerProxy asProxy, ProjectConverter projectConverter)
        {
            m_asProxy = asProxy;
            m_projectConverter = projectConverter;
        }
    }
}

namespace Bravenia.Logic.DiscExportor
{
    public interface IDiscExport
    {
        void SetProjectConverterInterface(ProjectConverter projectConverter);
    }

    public class DiscExport : IDiscExport
    {
        private ProjectConverter m_projectConverter;

        public void SetProjectConverterInterface(ProjectConverter projectConverter)
        {
            m_projectConverter = projectConverter;
        }
    }
}

namespace Bravenia.Logic.Convertor
{
    public class MidFileManagerWrapper : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

namespace Bravenia.Logic.Player
{
    public class PlayerWrapper
    {
    }
}
